/*
 * Runs a find-the-items task whose chat prompt lists three pick counters as n/2. An accepted
 * trigger click loads the configured prompt texts, builds the prompt and arms the elements. Each
 * element pick bumps one counter, rebuilds and wraps the prompt, and refreshes the chat. The task
 * completes when nowCount reaches a non-zero setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
#pragma warning disable CS0246

public class AT_IssueTask_HHHHZ_TWG : AT_IssueTask
{
    /// <summary>
    /// Default prompt fragments. SetStr reads info[0] to info[3], so the configured texts 600–603
    /// that replace them must supply at least four entries.
    /// </summary>
    private string[] info = { "帮我找找青铜错金当卢模型", "，编钟模型", "，鱼雁宫灯模型", "，它们和桌上的东西长一样。" };
    private int danglu;
    private int bianzhong;
    private int yuyangong;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(600, 603).str;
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
            {
                FailToCLick();
            }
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        // Indices 0–1 feed bianzhong, 2–3 feed danglu, and 4 and above feed yuyangong. For
        // example, picking element 3 makes danglu 1.
        if (index < 2)
        {
            bianzhong++;
        }
        else if (index < 4)
        {
            danglu++;
        }
        else
        {
            yuyangong++;
        }
    }
    private void SetStr()
    {
        // Each target is the fixed 2; it is not derived from the element count.
        string danglu = HCUtils.AddRichColor(this.danglu + "/" + 2);
        string bianzhong = HCUtils.AddRichColor(this.bianzhong + "/" + 2);
        string yuyangong = HCUtils.AddRichColor(this.yuyangong + "/" + 2);
        triggerChatStr = info[0] + danglu + info[1] + bianzhong + info[2] + yuyangong + info[3];

        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // This is a character class. Any single character among <, c, o, l, r, =, ", #, 8, C, 1, /
        // and > is not counted toward line length, so most colour-tag characters pass through
        // uncounted.
        string patternStr = "[<color=\"#8C1111/>]";
        int strNumber = 0;
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            str.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), patternStr))
            {
                strNumber++;
                // A line break follows every eighth counted character, and the counter then
                // restarts. For example, 16 counted characters get breaks after the 8th and the
                // 16th. The break is skipped only when the counter equals Length - 1.
                if (strNumber != 0 && strNumber % 8 == 0 && strNumber != _headStr.Length - 1)
                {
                    strNumber = 0;
                    str.Append("\n");
                }
            }
        }
        return str.ToString();
    }
}
