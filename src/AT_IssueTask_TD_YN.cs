using UnityEngine;

/// <summary>
/// Tower task: once taken, the tower opens panel 4 and its lights start cycling.
/// </summary>
public class AT_IssueTask_TD_YN : AT_IssueTask
{
    [Space(20)]
    public ElementContent trigger;
    public TC_Game4_TD_YN tC_Game4_TD_YN;

    [HideInInspector]
    public bool isTriggerTask;

    public override void TriggerTask()
    {
        base.TriggerTask();
        isTriggerTask = true;
        tC_Game4_TD_YN.totalSwitch = true;
        trigger.SetL_ClickAction(() => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4); });
    }
}
