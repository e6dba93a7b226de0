/*
 * Runs a gather task whose request text lists five 0/1 counters. The first trigger click the
 * collect box accepts loads configured texts 420–424, triggers the task, builds the request and
 * opens its chat. A refused click runs FailToCLick, and later clicks re-show the chat. Each
 * achievement click bumps one counter, rebuilds and wraps the text, refreshes the chat, and
 * completes the task once nowCount reaches a nonzero setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MTQ_NMG : AT_IssueTask
{
    /// <summary>
    /// Default pieces, replaced from config on trigger; SetStr reads five entries and adds no
    /// closing piece after the last counter.
    /// </summary>
    string[] info = new[] { "我梦想着我能上春晚！小朋友，我看你骨骼惊奇，帮我组建一个乐队呗。乐队还差古筝", "、二胡", "、笛子", "、主唱", "、鼓手" };

    private int gz;
    private int eh;
    private int dz;
    private int zc;
    private int gs;

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            // The result of ClickATTask decides whether the task may start.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(420, 424).Item1;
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
        // The counter is bumped before SetStr so the refreshed chat shows the new count.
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
    /// Maps element index to counter in an order different from the text, which lists gz, eh, dz,
    /// zc, gs.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        switch (index)
        {
            case 0:
                dz++;
                break;
            case 1:
                eh++;
                break;
            case 2:
                zc++;
                break;
            case 3:
                gz++;
                break;
            case 4:
                gs++;
                break;
        }
    }

    private void SetStr()
    {
        string gz_str = HCUtils.AddRichColor(gz + "/" + 1, "8C1111");
        string eh_str = HCUtils.AddRichColor(eh + "/" + 1, "8C1111");
        string dz_str = HCUtils.AddRichColor(dz + "/" + 1, "8C1111");
        string zc_str = HCUtils.AddRichColor(zc + "/" + 1, "8C1111");
        string gs_str = HCUtils.AddRichColor(gs + "/" + 1, "8C1111");
        triggerChatStr = info[0] + gz_str + info[1] + eh_str + info[2] + dz_str + info[3] + zc_str + info[4] + gs_str;

        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Inserts a newline after every eighth counted character. Characters matching the regex
    /// character class (any one of the tag symbols, letters and digits listed in it) are kept but
    /// not counted. For example, ten plain characters become eight, a newline, then two.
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
