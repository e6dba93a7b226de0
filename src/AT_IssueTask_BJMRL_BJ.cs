/*
 * Runs a find task with four counted items: accepting it at the trigger loads the dialogue pieces
 * from config, builds the counter text and opens the chat bubble, and each item click raises that
 * item's counter and refreshes the bubble, completing once the found count reaches the target.
 * SetStr splices colored n/1 counters between the pieces and StrCutLine wraps the result.
 */
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_BJMRL_BJ : AT_IssueTask
{
     int[] count_ele = new int[4];

     string[] info = new string[] { "我捏面人的一些材料用完了，帮我找一下吧，我需要面粉", "、糯米粉", "、甘油和澄面。" };

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            bool isGot = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            if (isGot)
            {
                // SetStr reads info[0] through info[4], so this load must come before the SetStr
                // call below.
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(700, 704).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);
                InitATItem();
            }
            else { FailToCLick(); }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        // The counter is raised before SetStr so the refreshed bubble already shows the new count.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        count_ele[index]++;
    }

    private void SetStr()
    {
        var str1 = HCUtils.AddRichColor(count_ele[0]+"/"+1, "8C1111");
        var str2 = HCUtils.AddRichColor(count_ele[1]+"/"+1, "8C1111");
        var str3 = HCUtils.AddRichColor(count_ele[2]+"/"+1, "8C1111");
        var str4 = HCUtils.AddRichColor(count_ele[3]+"/"+1, "8C1111");
        // The slots take the counters in the order 1, 0, 3, 2, so item 1's count follows info[0]
        // and item 0's follows info[1].
        triggerChatStr = info[0] + str2 + info[1] + str1 + info[2] + str4 + info[3] + str3 + info[4];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// 第8个字母自动换行
    /// </summary>
    /// <param name="_headStr"></param>
    /// <returns></returns>
    private string StrCutLine(string _headStr)
    {
        // This is a character class: it matches single characters from the set, not the whole
        // color tag, and matched characters are skipped when counting toward the line length.
        string pattern = @"[<color=""#8C1111/>]";
        int _line = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if(!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                // Digits 8 and 1 and letters such as c, o, l or r never count, wherever they
                // appear in the text. Example: the counter text 0/1 counts once, for the 0. After
                // every eighth counted character a newline follows.
                _line++;
                if (_line != 0 && _line % 8 == 0 && _line != _headStr.Length - 1)
                {
                    _line = 0;
                    sb.Append("\n");
                }
            }                
        }
        return sb.ToString();
    }
}
