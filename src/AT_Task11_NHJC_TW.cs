/*
 * Tracks how many of five motorbike parts and tools the player has collected and shows a
 * count/needed progress line in the trigger chat. Each pickup bumps one counter and rebuilds the
 * colour-tagged line, which is then broken every eight counted characters. TriggerTask loads the
 * five text fragments from config 1410–1414 before the base logic runs.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_Task11_NHJC_TW : AT_IssueTask
{
    /// <summary>
    /// Collected count per part, indexed like the info fragments.
    /// </summary>
    private int[] item = new int[5];

    /// <summary>
    /// info[k] is placed just before counter k in the built line.
    /// </summary>
    string[] info = new string[5] { "嗨朋友，我的机车好像坏了，你能不能帮我找找零件和工具呀，我需要扳手", "、螺丝", "、后视镜", "、机油", "、轮胎"};

    public override void Awake()
    {
        base.Awake();
        InitTriggerChatStr();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        SetChatStr(clickItemIndex);
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    public override void TriggerTask()
    {
        // Item1 must supply five fragments, because InitTriggerChatStr reads info[0] to info[4].
        info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1410, 1414).Item1;
        base.TriggerTask();
    }

    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    /// <summary>
    /// Maps item indices to parts: 0 gives part 0, 1–2 give 1, 3–4 give 2, 5 gives 3, and 6 or more
    /// give 4. Parts with two indices are the ones needing 2.
    /// </summary>
    void SetChatStr(int clickIndex)
    {
        if (clickIndex <= 0)
        {
            item[0] += 1;
        }
        else if (clickIndex <= 2)
        {
            item[1] += 1;
        }
        else if (clickIndex <= 4)
        {
            item[2] += 1;
        }
        else if (clickIndex <= 5)
        {
            item[3] += 1;
        }
        else
        {
            item[4] += 1;
        }
        InitTriggerChatStr();
    }

    void InitTriggerChatStr()
    {
        var strNumItem1 = HCUtils.AddRichColor($"{item[0]}/1", "8C1111");
        // The needed totals 1, 2, 2, 1, 2 match how many item indices map to each part.
        var strNumItem2 = HCUtils.AddRichColor($"{item[1]}/2", "8C1111");
        var strNumItem3 = HCUtils.AddRichColor($"{item[2]}/2", "8C1111");
        var strNumItem4 = HCUtils.AddRichColor($"{item[3]}/1", "8C1111");
        var strNumItem5 = HCUtils.AddRichColor($"{item[4]}/2", "8C1111");
        triggerChatStr = info[0] + strNumItem1 + info[1] + strNumItem2 + info[2] + strNumItem3 + info[3] + strNumItem4 + info[4] + strNumItem5;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // A character class, so any single character from the colour-tag set is skipped when
        // counting, including those same letters or digits in the visible text.
        string pattern = @"[<color=""#8C1111/>]";
        int strCount = 0;

        StringBuilder strings = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            strings.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                strCount++;
                // A newline is added after every eighth counted character, and the counter then
                // resets.
                if (strCount != 0 && strCount % 8 == 0 && strCount != _headStr.Length - 1)
                {
                    strCount = 0;
                    strings.Append("\n");
                }
            }
        }
        return strings.ToString();
    }
}
