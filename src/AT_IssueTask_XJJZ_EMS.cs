/*
 * Runs the base item setup and then starts the linked mini-game. Its window may close after
 * TaskGot and may not close after CompleteTask.
 */
using UnityEngine;

public class AT_IssueTask_XJJZ_EMS : AT_IssueTask
{
    public TC_Game0_XinJinJieZhi_EMS xinjinComp;

    protected override void InitATItem()
    {
        base.InitATItem();
        xinjinComp.StartTask(this);
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        xinjinComp.isCanCloseWindow = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        xinjinComp.isCanCloseWindow = true;
    }
}
