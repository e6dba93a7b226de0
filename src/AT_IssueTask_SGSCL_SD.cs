/*
 * Runs a find-the-vegetables task whose trigger chat shows three progress counters. Triggering
 * loads the info text, builds and wraps the line, opens the chat at the left offset and sets up
 * the items. Each item click turns off its box and adds to the task count, which is reported to
 * the collect box. It then bumps the counter for that item's index range, rebuilds the line, and
 * completes the task once nowCount reaches a non-zero setCount.
 */
using HCSDK;
using System.Text;
using System.Text.RegularExpressions;

public class AT_IssueTask_SGSCL_SD : AT_IssueTask
{
    /// <summary>
    /// Counters for the three groups, shown against targets 3, 3 and 2.
    /// </summary>
    private int fanqie;
    private int tianjiao;
    private int huanggua;
    /// <summary>
    /// Four pieces, interleaved in SetStr with the three counters.
    /// </summary>
    private string[] info = new string[] { "我是从寿光来的，想看看这里卖的寿光蔬菜质量怎么样？可以去帮我找找吗？番茄", "，甜椒", "，密刺黄瓜", "。" };

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2312, 2315).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, false, ChatOffset.left);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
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
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(UnityEngine.Vector3.zero, false);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // setCount != 0 keeps a task with no target from completing at nowCount 0.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Element indices 0–2 add to fanqie, 3–5 to tianjiao and 6–7 to huanggua. Index 8 or higher
    /// changes no counter, though AddTaskInfo has already counted the click. Example: index 4 adds
    /// to tianjiao.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        if (index < 3)
        {
            fanqie++;
        }
        else
        {
            if (index < 6)
            {
                tianjiao++;
            }
            else
            {
                if (index < 8)
                {
                    huanggua++;
                }
            }
        }
    }

    private void SetStr()
    {
        // Example: after two clicks in 0–2 and one at index 7, the line reads 2/3, 0/3 and 1/2.
        string fan = HCUtils.AddRichColor(fanqie + "/" + 3, "8C1111");
        string tian = HCUtils.AddRichColor(tianjiao + "/" + 3, "8C1111");
        string huang = HCUtils.AddRichColor(huanggua + "/" + 2, "8C1111");
        triggerChatStr = info[0] + fan + info[1] + tian + info[2] + huang + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // Character class: any single character from this set is left out of the line-length
        // count.
        string temp = @"[<color=""#8C1111/>]";
        int StrLength = 0;
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            builder.Append(_headStr[i]);

            if (!Regex.IsMatch(_headStr[i].ToString(), temp))
            {
                // A newline goes after every eighth counted character, and the counter then
                // restarts at 0.
                StrLength++;
                if (StrLength != 0 && StrLength % 8 == 0 && StrLength != _headStr.Length - 1)
                {
                    StrLength = 0;
                    builder.Append("\n");
                }
            }
        }
        return builder.ToString();
    }
}
