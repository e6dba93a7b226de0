/*
 * Runs a collect-the-furniture task whose chat text shows three tallies. The first successful
 * trigger click registers the task, loads the configured text, builds the tally line with SetStr
 * and opens the clickable items. Later trigger clicks only redisplay the chat. Each item click
 * hides that item's box, bumps the matching tally, then rebuilds and refreshes the text. The task
 * completes once nowCount reaches a nonzero setCount.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_TTQQ_YCL : AT_IssueTask
{
    private string[] info = new string[4] { "家里做酒席需要，木椅", "、木桌", "、木凳", "。" };
    private int muyi;
    private int muzhuo;
    private int mudeng;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // SetStr reads info as four pieces, so the configured range must yield at least
                // four entries.
                info = CFGMananger.Instance.GetDynamicTextFT(838, 841).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;

                },isChatFollowTarget:false,chatOffset:ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr,GetChatStr(),false);
        ATelements[clickItemIndex].TaskMoveUp();
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Maps item index to tally: 0 to 2 count toward muyi, 3 and 4 toward muzhuo, and any higher
    /// index toward mudeng. SetStr shows these against totals of 3, 2 and 3.
    /// </summary>
    void SetTaskInfo(int index)
    {
        if (index<3)
        {
            muyi+=1;
            return;
        }
        if (index<5)
        {
            muzhuo+=1;
            return;
        }
        mudeng += 1;
    }

    void SetStr()
    {
        var numYS = HCUtils.AddRichColor(muyi + "/" + 3, "8C1111");
        var numSW = HCUtils.AddRichColor(muzhuo + "/" + 2, "8C1111");
        var numGD = HCUtils.AddRichColor(mudeng + "/" + 3, "8C1111");

        triggerChatStr = info[0] + numYS + info[1] + numSW + info[2] + numGD + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Inserts a newline after every eighth counted character and then resets the count. The
    /// pattern is a character class, so any single character among &lt; c o l r = " # 8 C 1 / &gt;
    /// is copied but not counted. For example, ten characters outside that set yield eight
    /// characters, a newline, then two.
    /// </summary>
    string StrCutLine(string _headStr)
    {
        string format = @"[<color=""#8C1111/>]";
        int num = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (Regex.IsMatch((_headStr[i]).ToString(), format) == false)
            {
                num++;
                if (num != 0 && num % 8 == 0 && num != _headStr.Length - 1)
                {
                    num = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
