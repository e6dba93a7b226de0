using UnityEngine;

/// <summary>
/// The incense merge task: its entry takes the task and opens game panel 0, where it is won or lost.
/// </summary>
public class AT_BaseTask_XS_HGSPB : AT_TaskBase
{
    public ElementContent entry_button;
    public TC_Game0_XiangShui_HGSPB tc_comp;

    /// <summary>
    /// Called once by the level's achievement manager after the tasks are set up.
    /// </summary>
    public void Init()
    {
        tc_comp.InitData(this);
        entry_button.SetL_ClickAction(() =>
        {
            if (isTaskEnd || isTaskGet || MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[achievementID]) return;
            if (!isTaskTrigger)
            {
                if (!LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
                {
                    FailToCLick();
                    return;
                }
                TriggerTask();
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }
}
