/*
 * Tracks three lantern materials and shows collected/needed counts in the trigger chat. The counts
 * are rebuilt after each pickup and broken every eight counted characters. TriggerTask replaces
 * the three text fragments with config texts 1415–1417 before the base logic runs.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_Task12_ZDL_TW : AT_IssueTask
{
    /// <summary>
    /// Collected count for each of the three materials, in info order.
    /// </summary>
    private int[] item = new int[3];

    string[] info = new string[3] { "小朋友啊，你能帮我找找做灯笼的材料吗？我腿脚不太方便。我需要竹条", "、宣纸", "、毛笔"};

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
        // Item1 must contain three fragments, one per counter.
        info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1415, 1417).Item1;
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
    /// Indices 0–3 count toward the second material and 4–7 toward the first. Any higher index
    /// counts toward the third, which needs only one. So index 5 raises item[0].
    /// </summary>
    void SetChatStr(int clickIndex)
    {
        if(clickIndex <= 3)
        {
            item[1] += 1;
        }
        else if (clickIndex <= 7)
        {
            item[0] += 1;
        }
        else
        {
            item[2] += 1;
        }
        InitTriggerChatStr();
    }

    void InitTriggerChatStr()
    {
        // The needed totals 4, 4 and 1 match the size of each index range above.
        var strNumItem1 = HCUtils.AddRichColor($"{item[0]}/4", "8C1111");
        var strNumItem2 = HCUtils.AddRichColor($"{item[1]}/4", "8C1111");
        var strNumItem3 = HCUtils.AddRichColor($"{item[2]}/1", "8C1111");
        // Fragments and counters alternate, with each fragment coming before its counter.
        triggerChatStr = info[0] + strNumItem1 + info[1] + strNumItem2 + info[2] + strNumItem3;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // Single-character class: any character that appears in the colour tag is left out of the
        // line-length count.
        string pattern = @"[<color=""#8C1111/>]";
        int strCount = 0;

        StringBuilder strings = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            strings.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                strCount++;
                // The eight-character line width counts only characters outside the tag set. The
                // counter restarts after each inserted newline.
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
