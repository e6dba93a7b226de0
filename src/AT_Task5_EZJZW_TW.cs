/*
 * Binds ele to open game panel 3 the first time the task is triggered. ele is disabled once the
 * task completes or is manually failed. Getting the task tells the sorting task to show entry 1.
 */
using UnityEngine;

public class AT_Task5_EZJZW_TW : AT_IssueTask
{
    public ElementContent ele;
    public AT_Task6_OXJYD_TW paixu;

    public override void Awake()
    {
        base.Awake();
    }

    public override void TaskGot()
    {
        base.TaskGot();
        paixu.ShowAT(1);
    }

    protected override void ClickTriggerEle()
    {
        // The click action is bound only on the first trigger, because isTaskTrigger is checked
        // before the base trigger runs.
        if(!isTaskTrigger)
            ele.SetL_ClickAction(EnterScene);

        base.ClickTriggerEle();
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        CloseOpenTC();
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        CloseOpenTC();
    }

    void EnterScene()
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
    }

    void CloseOpenTC()
    {
        ele.SetBoxState(false);
    }
}
