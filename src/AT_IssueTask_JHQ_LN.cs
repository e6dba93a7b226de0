/*
 * Achievement-item click for a task that can fail at random. Random.Range(0, 4) returns 0 to 3, so
 * a roll of 2, one click in four, opens a fail window whose callback calls TaskManualFail, and
 * every item's box is switched off. Otherwise the clicked item is counted, reported to the collect
 * box, animated and shown in the bubble, and the task completes once nowCount reaches a non-zero
 * setCount.
 */
using UnityEngine;

public class AT_IssueTask_JHQ_LN : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (Random.Range(0, 4) == 2)
        {
            //进度任务调用的弹窗
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                TaskManualFail();
            }, "不小心掉水里啦", achievementID);

            //失败时的道具关闭
            for (int i = 0; i < ATelements.Count; i++) ATelements[i].ElementContent.SetBoxState(false);
            return;
        }

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].isShowTipsEffect = false;
        AddTaskInfo();

        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        //聊天气泡的生成
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        //等级任务表现改变
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        if (nowCount == setCount && setCount != 0) CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }
}
