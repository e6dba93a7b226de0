/*
 * Runs a find-four-items task whose trigger chat shows each item with its own red "found/1"
 * counter, rebuilt by SetStr and wrapped by StrCutLine after every find. On the first trigger it
 * also loads three config lines for a second character, chatElement, and each click on that
 * character steps through them. The third click reveals item 0 at small scale. Finding item 0 puts
 * chatElement's original line back, as does TaskTimeOut. The task completes once nowCount reaches
 * a nonzero setCount.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_WNZL_HZ : AT_IssueTask
{

    [Space(20)]
    public ChatElement chatElement;
    public string[] chatString_yuwong;
    private string yuwongStartChat;
    int[] count_ele = new int[4];
    private int clickCount = 1;

    string[] info = { "我想做西湖醋鱼给我媳妇吃，现在还差草鱼", "、米醋", "、酱油", "、淀粉", "，帮我找找。" };

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this,GetTaskCountInfo()))
            {
                // SetStr needs at least five fragments, and the click action indexes
                // chatString_yuwong up to 2, so both config ranges must supply that many.
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1809, 1813).Item1;
                chatString_yuwong = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1828, 1830).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false, ChatOffset.mid);
                InitATItem();

                // Saved before Init_Chat overwrites it, so it can be restored later.
                yuwongStartChat = chatElement.chatStr;
                chatElement.Init_Chat(1, true, chatString_yuwong[0]);
                chatElement.ElementContent.AddL_ClickAction(() =>
                {
                    // Disables chatElement's box for 3.3 seconds after each click, which blocks
                    // repeated clicks while its chat plays.
                    HCUtils.TimeTween(3.3f, () =>
                    {
                        chatElement.ElementContent.SetBoxState(false);
                    }, () => {
                        chatElement.ElementContent.SetBoxState(true);
                    });
                    if (clickCount < 3)
                    {
                        clickCount++;
                        chatElement.chatStr = chatString_yuwong[clickCount - 1];
                    }
                    else if(clickCount == 3)
                    {
                        clickCount = 10;
                        ATelements[0].transform.localScale = Vector3.one * 0.2f;
                        effectObjs[0].isShowEffect = false;
                    }
                });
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
        // Item 0 is the one revealed by the dialogue, so finding it ends that chat.
        if (clickItemIndex == 0)
        {
            chatElement.Init_Chat(0, true, yuwongStartChat);
        }

        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        chatElement.Init_Chat(0, true, yuwongStartChat);
    }

    /// <summary>
    /// Maps item indices 0, 1 and 2 to their own counter and every index of 3 or more to the last
    /// one.
    /// </summary>
    void SetTaskInfo(int index)
    {
        if (index < 1)
        {
            count_ele[0]++;
            return;
        }
        if (index < 2)
        {
            count_ele[1]++;
            return;
        }
        if (index < 3)
        {
            count_ele[2]++;
            return;
        }
        count_ele[3]++;
    }

    void SetStr()
    {
        string target = HCUtils.AddRichColor(count_ele[0] + "/" + 1, "8C1111");
        string target1 = HCUtils.AddRichColor(count_ele[1] + "/" + 1, "8C1111");
        string target2 = HCUtils.AddRichColor(count_ele[2] + "/" + 1, "8C1111");
        string target3 = HCUtils.AddRichColor(count_ele[3] + "/" + 1, "8C1111");
        // Counters follow the fragments in the order item 0, item 1, item 3, item 2.
        triggerChatStr = info[0] + target + info[1] + target1 + info[2] + target3 + info[3] + target2 + info[4];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// string Sin 换行函数
    /// </summary>
    /// <param name="_headStr">string</param>
    /// <returns>string</returns>
    private string StrCutLine(string _headStr)
    {
        // This is a character class, so characters listed in it, such as tag symbols and the
        // letters and digits of the colour tag, do not count toward line length.
        string pattern = @"[<color="""+ "#8C1111" + "" +@"/>]";
        int count = 0;
        StringBuilder sb = new StringBuilder();
        // Inserts a newline after every eighth counted character and restarts the count; for
        // example "ABCDEFGHIJ" becomes "ABCDEFGH", a newline, then "IJ".
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                count++;
                if (count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
                {
                    count = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
