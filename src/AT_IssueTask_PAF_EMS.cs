/*
 * Hands task startup to the linked mini-game instead of the base InitATItem. Its window may close
 * after TaskGot and may not close after CompleteTask.
 */
using UnityEngine;

public class AT_IssueTask_PAF_EMS : AT_IssueTask
{
    public TC_Game2_PingAnFu_EMS pinganfuComps;

    protected override void InitATItem()
    {
        pinganfuComps.TiggerTask(this);
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        pinganfuComps.isCanCloseWindow = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        pinganfuComps.isCanCloseWindow = true;
    }
}
