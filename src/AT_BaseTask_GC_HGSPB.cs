using UnityEngine;

/// <summary>
/// The dial-lock task: its entry takes the task and opens game panel 3; the right code shows the reward.
/// </summary>
public class AT_BaseTask_GC_HGSPB : AT_TaskBase
{
    public ElementContent entry_button;

    void Start()
    {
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
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }
}
