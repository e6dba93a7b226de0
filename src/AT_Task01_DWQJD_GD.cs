using UnityEngine;

/// <summary>
/// Route task: its element takes the task and opens game panel 1; the panel completes or fails it.
/// </summary>
public class AT_Task01_DWQJD_GD : AT_TaskBase
{
    public ElementContent ele_TC;
    public Game1_DWQJD_GD game;

    public override void Awake()
    {
        base.Awake();
        ele_TC.SetL_ClickAction(OpenTC);
    }

    void OpenTC()
    {
        // A got souvenir, or a task that failed or timed out, opens nothing.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[achievementID] || isTaskEnd)
            return;

        if (!isTaskTrigger)
        {
            if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                FailToCLick();
                return;
            }
            TriggerTask();
        }
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(ele_TC.transform.position);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        CloseTcElement();
        game.TaskTimeOutFail();
    }

    public void CloseTcElement()
    {
        ele_TC.SetBoxState(false);
    }
}
