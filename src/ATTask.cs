/*
 * Abstract base for an achievement task: it holds the task's ID and name, the current and required
 * item counts, end/trigger/collected flags and time settings, and declares the lifecycle steps
 * each subclass implements.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;

public abstract class ATTask : MonoBehaviour
{
    public int achievementID;
    public string taskName;

    protected int nowCount;//玩家输入的个数
    protected int setCount;//要求的个数

    protected bool isTaskEnd;
    protected bool isTaskTrigger;
    protected bool isTaskGet;

    protected internal virtual bool isHaveTriggerTask
    {
        get { return false; }
    }

    public int finishTime=180;
    public int addTime=180;

    public abstract void InitTask();
    public abstract void TriggerTask();
    public abstract void CompleteTask(Vector3 completePos);
    public abstract void CloseTask();
    public abstract void TaskTimeOut();
    public abstract void TaskManualFail();
    public abstract void TaskGot();
}
