/*
 * Runs a find-the-props task whose trigger chat lists four items, each with its own red "found/1"
 * counter that updates as items are clicked. The first successful trigger click replaces the
 * default fragments in info with config text, builds the chat string with SetStr and shows it.
 * Each item click then bumps the matching slot in count_ele, rebuilds the string and refreshes the
 * chat. The task completes once nowCount reaches a nonzero setCount. SetStr always passes its
 * result through StrCutLine, so the shown text is wrapped by hand.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_DJJS_HZ : AT_IssueTask
{
    /// <summary>
    /// Per-slot found counters; SetTaskInfo sends item indices 0, 1 and 2 to their own slot and
    /// every index of 3 or more to slot 3.
    /// </summary>
    int[] count_ele = new int[4];

    string[] info = { "《白娘子》第一百八十幕马上开拍了,道具呢？道具呢！道具蛇", "、法海帽", "、白头纱", "、还有金钵", "，快快快！" };
    /// <summary>
    /// isChatAni stays set until the chat's show callback clears it, so clicks during the animation
    /// are dropped.
    /// </summary>
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                // SetStr reads info[0] through info[4], so this config range must yield at least
                // five fragments.
                info= MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1800, 1804).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                // Must run before ShowChat, which displays triggerChatStr.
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        // Runs after SetTaskInfo so that FlashChatStr shows the new count.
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
        // The counters are not placed in index order: item 1's counter follows the first fragment,
        // then item 2's, then item 0's, then item 3's.
        triggerChatStr = info[0] +  target1  + info[1] + target2 + info[2]  + target + info[3] + target3 + info[4];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// string Sin 换行函数
    /// </summary>
    /// <param name="_headStr">string</param>
    /// <returns>string</returns>
    private string StrCutLine(string _headStr)
    {
        // This is a character class, so any single character listed in it (tag symbols and the
        // letters c, o, l, r, C and digits 8 and 1) is left out of the count; a counter such as
        // "0/1" adds only one counted character.
        string pattern = @"[<color="""+ "#8C1111" + "" +@"/>]";
        int count = 0;
        StringBuilder sb = new StringBuilder();
        // Counts only unmatched characters and appends a newline after every eighth, then restarts
        // the count; for example "ABCDEFGHIJ" becomes "ABCDEFGH", a newline, then "IJ".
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
