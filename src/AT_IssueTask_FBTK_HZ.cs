/*
 * Task whose extra clickable element opens game panel 0. The element's box is enabled in
 * InitATItem and disabled again on completion or manual failure, so the panel can be reached only
 * while the task runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_FBTK_HZ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    void Start() {
        elementContent.AddL_ClickAction(()=> {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        elementContent.SetBoxState(false);
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        elementContent.SetBoxState(false);
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        elementContent.SetBoxState(true);
    }
}
