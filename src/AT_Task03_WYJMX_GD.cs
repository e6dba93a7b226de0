using UnityEngine;

/// <summary>
/// Orb task: its element opens game panel 2, where orbs are collected over several visits; the
/// panel shows the reward once all eight are in.
/// </summary>
public class AT_Task03_WYJMX_GD : AT_TaskBase
{
    public ElementContent ele_TC;

    public override void Awake()
    {
        base.Awake();
        ele_TC.SetL_ClickAction(OpenTC);
    }

    void OpenTC()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[achievementID])
            return;

        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
    }
}
