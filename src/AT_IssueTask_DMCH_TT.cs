/*
 * Opens game panel 1 from entry_btn until the task ends. CompleteTask and TaskManualFail set
 * isOver, after which the button is ignored.
 */
using UnityEngine;

public class AT_IssueTask_DMCH_TT : AT_IssueTask
{  
    public ElementContent entry_btn;
    private bool isOver;
    protected override void InitATItem()
    {
        base.InitATItem();
        // The click action is registered only when InitATItem runs.
        entry_btn.SetL_ClickAction(() =>
        {
            if (isOver)
            {
                return;
            }
            else
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        isOver = true;
    }

}
