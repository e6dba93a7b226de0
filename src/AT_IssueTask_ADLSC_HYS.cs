/*
 * Runs a counting task over eleven items split into five groups and shows the progress in a chat
 * bubble. The first click on the trigger element registers the task with the collect box, loads
 * six text segments from config, builds the bubble text and enables the items. Later clicks on the
 * trigger element only reshow the bubble. Each item click raises its group counter, rebuilds the
 * text with colored found/needed counters, wraps it into lines and refreshes the bubble.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_ADLSC_HYS : AT_IssueTask
{
    /// <summary>
    /// Group counters are raised only by SetTaskInfo and printed by SetStr against fixed targets of
    /// 2, 3, 1, 2 and 3.
    /// </summary>
    int shiliu;
    int putao;
    int hetao;
    int li;
    int wuhuaguo;


    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while the bubble animates, and the chat callbacks clear it.
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // This must run before SetStr, which reads info[0] to info[5]; the config range
                // replaces the array's initial text.
                info = CFGMananger.Instance.GetDynamicTextFT(1100, 1105).Item1;

                TriggerTask();
                triggerEle.TriggerGame();

                SetStr();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false , ChatOffset.left);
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

        // Completion compares nowCount with setCount after AddTaskInfo has run, and a setCount of
        // zero never completes.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    void SetTaskInfo(int index)
    {
        // The index ranges mirror the targets in SetStr: 0-1, 2-4, 5, 6-7, and 8 or higher. For
        // example, index 6 raises li.
        if (index < 2)
        {
            shiliu += 1;
        }
        else if (index < 5)
        {
            putao += 1;
        }
        else if (index < 6)
        {
            hetao += 1;
        }
        else if (index < 8)
        {
            li += 1;
        }
        else
        {
            wuhuaguo += 1;
        }
    }

    void SetStr()
    {
        string str1 = HCUtils.AddRichColor(shiliu + "/" + 2, "8C1111");
        string str2 = HCUtils.AddRichColor(putao + "/" + 3, "8C1111");
        string str3 = HCUtils.AddRichColor(hetao + "/" + 1, "8C1111");
        string str4 = HCUtils.AddRichColor(li + "/" + 2, "8C1111");
        string str5 = HCUtils.AddRichColor(wuhuaguo + "/" + 3, "8C1111");
        // Segments and counters alternate, so info needs six entries for the five counters.
        triggerChatStr = info[0] + str1 + info[1] + str2 + info[2] + str3 + info[3] + str4 + info[4] + str5+info[5];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string[] info = new string[] { "有朋友来了，要买石榴", "、青葡萄", "、核桃", "、梨", "、无花果", "。" };

    /// <summary>
    /// Inserts a line break after every eight counted characters. Any character in the regex
    /// character class (the letters, digits and symbols of the color tag) is appended but not
    /// counted, so markup does not use up line width. The break is skipped when the running count
    /// equals the string length minus one. For a plain 20-character string with none of those
    /// characters, breaks follow characters 8 and 16.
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
                if (charindex != 0 && charindex % 8 == 0 && charindex != _headStr.Length - 1)
                {
                    charindex = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
