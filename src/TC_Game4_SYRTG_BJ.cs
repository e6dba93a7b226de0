using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SYRTG 玩法: opened from the task's element once the task is taken; every piece tapped into
/// place wins, the last one completes the task.
/// </summary>
public class TC_Game4_SYRTG_BJ : TC_GameBase_TapAll_BJ
{
    [Space(20)]
    public Button[] btn_Items;
    public GameObject[] obj_Done;
    public AT_IssueTask_SYRTG_BJ aT_IssueTask_SYRTG_BJ;

    protected override Button[] Buttons => btn_Items;
    protected override GameObject[] Shown => obj_Done;

    protected override void AllTapped()
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            aT_IssueTask_SYRTG_BJ.CompleteTask(Vector3.zero);
            CloseWindow();
        }, aT_IssueTask_SYRTG_BJ.achievementID);
    }
}
