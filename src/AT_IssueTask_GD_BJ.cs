/*
 * Swaps each clicked task item for its lit counterpart in gd_liang, using the same index in both
 * arrays, and completes the task once the found count reaches the target. InitGD restores the
 * finished look when achievement slot 10 is already complete.
 */
using RedScarf.UGUI;
using UnityEngine;

public class AT_IssueTask_GD_BJ : AT_IssueTask
{
    [Space(20)]
    public GameObject[] gd_liang;

    public void InitGD()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
        {
            // The loop runs over gd_liang, so ATelements needs at least as many entries.
            for (int i = 0; i < gd_liang.Length; i++)
            {
                HCUtils.Show(gd_liang[i]);
                HCUtils.Hide(ATelements[i].MainObj);
            }
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        HCUtils.Hide(ATelements[clickItemIndex].MainObj);
        HCUtils.Show(gd_liang[clickItemIndex]);
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
