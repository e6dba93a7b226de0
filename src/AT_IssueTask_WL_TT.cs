/*
 * Enforces click order. Elements must be picked by ascending index from 0, and each correct pick
 * advances clickIdx and goes to the base handling. Any other pick opens the fail window, whose
 * callback sets failure text 1218 and fails the task.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_WL_TT : AT_IssueTask
{
    private int clickIdx;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == clickIdx)
        {
            clickIdx += 1;
            base.ClickAchieveItem(clickItemIndex);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                taskFailChatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1218).Item1;
                TaskManualFail();
            }, 1218,achievementID);
        }
    }
}
