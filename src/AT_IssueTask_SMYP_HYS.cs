/*
 * Runs a counting task over six items in three groups of two and shows progress in a chat bubble.
 * The first click on the trigger element registers the task, loads four text segments from config,
 * builds the bubble and enables the items; later clicks on the trigger element only reshow it.
 * Each item click disables that item, reports to the collect box, raises its group counter,
 * rebuilds and wraps the colored found/needed text, and refreshes the bubble. The task completes
 * when nowCount reaches a nonzero setCount.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_SMYP_HYS : AT_IssueTask
{
    [Space(20)]
    int rewapu;
    int kalongqin;
    int dapu;
    public AT_IssueTask_XJDT_HYS aT_IssueTask_XJDT_HYS;
    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while the bubble animates, and the chat callbacks clear it.
        if (isChatAni) return;
        isChatAni = true;


        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // Loaded before SetStr, which reads info[0] to info[3]; this replaces the array's
                // initial text.
                info = CFGMananger.Instance.GetDynamicTextFT(1113, 1116).Item1;

                TriggerTask();
                triggerEle.TriggerGame();

                SetStr();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        // Turning the collider off keeps a found item from being counted twice.
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);

        ATelements[clickItemIndex].TaskMoveUp();
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // A setCount of zero never completes.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    void SetTaskInfo(int index)
    {
        // Indices 0-1, 2-3, and 4 or higher map to the three groups. For example, index 3 raises
        // kalongqin and index 5 raises dapu.
        if (index < 2)
        {
            rewapu += 1;
        }
        else if (index < 4)
        {
            kalongqin += 1;
        }
        else
        {
            dapu += 1;
        }
    }

    void SetStr()
    {
        string str1 = HCUtils.AddRichColor(rewapu + "/" + 2, "8C1111");
        string str2 = HCUtils.AddRichColor(kalongqin + "/" + 2, "8C1111");
        string str3 = HCUtils.AddRichColor(dapu + "/" + 2, "8C1111");
        // Three counters sit between four segments, so info needs four entries.
        triggerChatStr = info[0] + str1 + info[1] + str2 + info[2] + str3 + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string[] info = new string[] { "我的乐器丢了帮我找找吧！热瓦普", "、卡龙琴", "、达甫", "。" };



    /// <summary>
    /// Inserts a line break after every twelve counted characters. Characters in the regex
    /// character class are appended but not counted, so color markup takes no width. The break is
    /// skipped when the running count equals the string length minus one. A plain 30-character
    /// string gets breaks after characters 12 and 24.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string a = @"[<color=""#8C1111/>]";

        int charindex = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), a))
            {
                charindex += 1;
                if (charindex != 0 && charindex % 12 == 0 && charindex != _headStr.Length - 1)
                {
                    charindex = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
