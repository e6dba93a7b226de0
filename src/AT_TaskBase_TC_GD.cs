using UnityEngine;

/// <summary>
/// A GD task opened from its element: the element takes the task and opens the task's game panel; the panel completes or fails it.
/// </summary>
public abstract class AT_TaskBase_TC_GD : AT_TaskBase
{
    public ElementContent ele_TC;

    /// <summary>The game panel the element opens.</summary>
    protected abstract int PanelIndex { get; }

    /// <summary>The panel's own failure when the task's time runs out.</summary>
    protected abstract void GameTimeOut();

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
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(PanelIndex);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(ele_TC.transform.position);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        CloseTcElement();
        GameTimeOut();
    }

    public void CloseTcElement()
    {
        ele_TC.SetBoxState(false);
    }
}
