/*
 * Tracks how many of five ingredients the player has collected and writes a progress line into the
 * trigger chat after each pickup. Each ingredient's count/needed pair is wrapped in a colour tag.
 * The line is then broken every eight counted characters. TriggerTask swaps the text fragments for
 * config texts 1405–1409 before the base logic runs.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_Task10_PCMX_TW : AT_IssueTask
{
    /// <summary>
    /// Collected count per ingredient, in the same order as the info fragments.
    /// </summary>
    private int[] item = new int[5];

    /// <summary>
    /// Text fragments interleaved with the counters. info[k] comes right before counter k.
    /// </summary>
    string[] info = new string[5] { "我要给我的爱人做一杯莫吉托，还差点材料，你帮我找找吧，还需要朗姆酒", "、甘蔗" , "、青柠", "、苏打水", "、薄荷叶"};

    public override void Awake()
    {
        base.Awake();
        // Builds the initial 0/needed line so the chat has text before the first pickup.
        InitTriggerChatStr();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        SetChatStr(clickItemIndex);
        if(chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    public override void TriggerTask()
    {
        // Only Item1 of the config result is used, and it must hold five fragments to match the
        // five counters.
        info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1405, 1409).Item1;
        base.TriggerTask();
    }

    /// <summary>
    /// Maps item indices to ingredients: 0 gives ingredient 0, 1 gives 1, 2–3 give 2, 4 gives 3,
    /// and 5 or more give 4. Ingredient 2, with two indices, is the one that needs 2.
    /// </summary>
    void SetChatStr(int clickIndex)
    {
        if (clickIndex <= 0)
        {
            item[0] += 1;
        }
        else if (clickIndex <= 1)
        {
            item[1] += 1;
        }
        else if(clickIndex <= 3)
        {
            item[2] += 1;
        }
        else if (clickIndex <= 4)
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
        var strNumItem2 = HCUtils.AddRichColor($"{item[1]}/1", "8C1111");
        var strNumItem3 = HCUtils.AddRichColor($"{item[2]}/2", "8C1111");
        var strNumItem4 = HCUtils.AddRichColor($"{item[3]}/1", "8C1111");
        var strNumItem5 = HCUtils.AddRichColor($"{item[4]}/2", "8C1111");
        // For example, after picking up index 3 the third counter reads 1/2.
        triggerChatStr = info[0] + strNumItem1 + info[1] + strNumItem2 + info[2] + strNumItem3 + info[3] + strNumItem4 + info[4] + strNumItem5;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // This is a character class, so it matches any single character from the colour-tag set
        // (<, c, o, l, r, =, ", #, 8, C, 1, /, >). Those characters are never counted, wherever
        // they appear, including the 1 in the counters.
        string pattern = @"[<color=""#8C1111/>]";
        int strCount = 0;

        StringBuilder strings = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            strings.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                strCount++;
                // After every eighth counted character a newline is added and the count restarts.
                // Sixteen counted characters get two breaks.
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
