/*
 * Drives a fetch task: once the collect box accepts the trigger element, a chat opens listing
 * three items, each counted against a goal of one. Clicking an item card in the box closes that
 * card, raises its counter, rebuilds the chat text and refreshes the open bubble. The task
 * completes when the base counters nowCount and setCount match and setCount is nonzero. isChatAni
 * blocks new trigger clicks until the current bubble animation calls back.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AT_IssueTask_WZXB_TWG : AT_IssueTask
{
    /// <summary>
    /// Text segments placed around the three counters. They are overwritten with configured text on
    /// trigger, and SetStr reads indices 0 to 3, so the replacement needs at least four entries.
    /// </summary>
    private string[] info = new string[] { "刚刚穿紫色", "、红色", "、橘色", "大褂的阿姨们，说想买我的布，帮我找找她们吧。" };
    private int[] item;

    public override void Awake()
    {
        base.Awake();

        // One counter per element, indexed by the clicked element index; SetStr reads only entries
        // 0 to 2, so at least three elements are needed.
        item = new int[ATelements.Count];
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            ///检查背包
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(614, 617).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                });

                InitATItem();
            }
            else
                FailToCLick();
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// 在背包中点击到了一张任务卡牌
    /// </summary>
    /// <param name="clickItemIndex"></param>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        // Base progress advances before the box is rechecked and before the local counter changes,
        // so the completion test below sees the updated nowCount.
        AddTaskInfo();
        ///检查背包
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        this.item[index] += 1;
    }

    private void SetStr()
    {
        string item1 = 
            HCUtils.AddRichColor(this.item[0] + "/" + 1, "8C1111");
        string item2 =
           HCUtils.AddRichColor(this.item[1] + "/" + 1, "8C1111");
        string item3 =
           HCUtils.AddRichColor(this.item[2] + "/" + 1, "8C1111");
        this.triggerChatStr = this.info[0] + (item1) + this.info[1] +
            item2 + this.info[2] + item3 + this.info[3];

        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Counts only characters outside the regex character class built from endStr, so characters
    /// such as '&lt;', '#', '/', '=', 'C' and the digits 1 and 8 add no width. A line break is
    /// appended after every eighth counted character. Example: in "0/1" only '0' is counted.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string endStr = "[<color=\"#8C1111/>]";
        int num = 0;
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            stringBuilder.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), endStr))
            {
                num++;
                if (num != 0 && num % 8 == 0 && num != _headStr.Length - 1)
                {
                    num = 0;
                    stringBuilder.Append("\n");
                }
            }
        }
        return stringBuilder.ToString();
    }
}
