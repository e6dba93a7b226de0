/*
 * Task whose extra clickable element opens game panel 3. The element's box is enabled in
 * InitATItem and disabled on completion or manual failure, so the panel can be reached only while
 * the task runs.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_LP_HZ : AT_IssueTask
{		
    [Space(20)]
    public ElementContent elementContent;
    // Start is called before the first frame update
    void Start()
    {
        elementContent.AddL_ClickAction(()=> {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });   
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        elementContent.SetBoxState(true);
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        elementContent.SetBoxState(false);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        elementContent.SetBoxState(false);
    }
}
