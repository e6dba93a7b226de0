/*
 * Runs a gather task whose request text shows a 0/1 counter for each of five items. The first
 * trigger click that the collect box accepts swaps in configured text, triggers the task, builds
 * the request and opens its chat; later clicks re-show that chat. Each achievement click bumps one
 * counter, rebuilds and wraps the text, and refreshes the chat. The task completes when nowCount
 * reaches a nonzero setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MGHP_NMG : AT_IssueTask
{
    /// <summary>
    /// Default text pieces, replaced from config on trigger; SetStr reads six entries, so the
    /// configured array needs at least six.
    /// </summary>
    string[] info = new[] { "我想做一个蒙古皮画，工具不够可以帮我找来吗？我需要牛皮", "、油彩", "、刷子", "、锤子", "、皮雕刀", "。" };

    private int np;
    private int yc;
    private int sz;
    private int cz;
    private int pdd;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks until the current chat's close callback clears it.
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(412, 417).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false, ChatOffset.mid);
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Maps the clicked element's index to its counter; indices outside 0–4 change nothing.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        switch (index)
        {
            case 0:
                cz++;
                break;
            case 1:
                np++;
                break;
            case 2:
                yc++;
                break;
            case 3:
                sz++;
                break;
            case 4:
                pdd++;
                break;
        }
    }

    private void SetStr()
    {
        // Each counter shows as, for example, 0/1 in colour 8C1111; the target is always 1.
        string np_str = HCUtils.AddRichColor(np + "/" + 1, "8C1111");
        string yc_str = HCUtils.AddRichColor(yc + "/" + 1, "8C1111");
        string sz_str = HCUtils.AddRichColor(sz + "/" + 1, "8C1111");
        string cz_str = HCUtils.AddRichColor(cz + "/" + 1, "8C1111");
        string pdd_str = HCUtils.AddRichColor(pdd + "/" + 1, "8C1111");
        triggerChatStr = info[0] + np_str + info[1] + yc_str + info[2] + sz_str + info[3] + cz_str + info[4] + pdd_str + info[5];

        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Wraps text by inserting a newline after every eighth counted character. The regex is a
    /// character class, so any single character from its set (&lt;, c, o, l, r, =, ", #, 8, C, 1,
    /// /, &gt;) is appended without being counted. For example, ABCDEFGHIJ becomes ABCDEFGH, a
    /// newline, then IJ.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        var str = "[<color=\"#8C1111/>]";
        int strLength = 0;
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);

            if (!Regex.IsMatch(_headStr[i].ToString(), str))
            {
                strLength++;
                if (strLength != 0 && strLength % 8 == 0 && strLength != _headStr.Length - 1)
                {
                    strLength = 0;
                    sb.Append("\n");
                }
            }
        }

        return sb.ToString();
    }
}
