/*
 * Any achievement-item click opens game panel 4 instead of counting the item. Closing the task
 * raises a challenge-fail window with text ID 2514 when the linked game's tcState is set, and that
 * window's callback closes the game.
 */
using UnityEngine;

public class AT_IssueTask_ZCFM_LN : AT_IssueTask
{
    public TC_Game5_ZCFM_LN tC_Game5_ZCFM_LN;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
    }
    public override void CloseTask()
    {
        base.CloseTask();
        if (tC_Game5_ZCFM_LN.tcState)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                tC_Game5_ZCFM_LN.CloseWindow();
            }, 2514);
        }
    }
}
