/*
 * Handles a found item by hiding its box and its whole object, turning off its tip effect,
 * reporting the new count to the collect box and refreshing the chat with an extra true flag; the
 * task completes when nowCount reaches a non-zero setCount.
 */
using UnityEngine;
//占娘普噜
public class AT_Issue_ZhaNangPuLu : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        HCUtils.Hide(ATelements[clickItemIndex].gameObject);
        ATelements[clickItemIndex].isShowTipsEffect = false;

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if ((nowCount == setCount) && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
