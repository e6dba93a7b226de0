/*
 * Tracks two item groups and writes their counts into the trigger's chat, breaking lines every
 * eight counted characters. Indices 0–2 feed the first counter and 3 and up feed the second, each
 * shown out of 3. Each click counts, updates the counters, rebuilds and refreshes the text, and
 * completes when the base count reaches setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_YZGQJ_NX : AT_IssueTask
{
    #region 函数拓展接口
    /// <summary>
    /// Index 0 counts clicked items 0–2 and index 1 counts items 3 and up.
    /// </summary>
    int[] count_ele = new int[2];
    /// <summary>
    /// Three text fragments with counters between them. The trigger replaces them with config texts
    /// 1618–1620.
    /// </summary>
    string[] info = new string[] {
        "来到我的地盘，得帮我做点事，找到柳叶镖", "、柳叶刀", "，给我。"
    };
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        //没有触发
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1618,1620).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //显示AT
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false, chatOffset);
                InitATItem();
            }//背包满了
            else
            {
                FailToCLick();
            }
        }//已经触发
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }
    #endregion
    #region 扩展 
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        // Must run before SetStr so the rebuilt text includes this click.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
    void SetTaskInfo(int index)
    {
        if(index < 3)
        {
            count_ele[0]++;
        }
        else
        {
            count_ele[1]++;
        }
    }
    void SetStr()
    {
       string lyd = HCUtils.AddRichColor($"{count_ele[0]}/3", "8C1111");
       string lyb = HCUtils.AddRichColor($"{count_ele[1]}/3", "8C1111");
       // Order: the second counter goes after info[0] and the first after info[1]. For example,
       // clicking items 1, 3 and 4 gives count_ele {1, 2}, so "2/3" appears first and "1/3"
       // second.
       triggerChatStr = info[0] + lyb + info[1] + lyd + info[2];
       triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // A character class, so each single character listed in the brackets (such as '<', '#',
        // '1' or '/') is appended without being counted.
        string pattern = "[<color=\"#8C1111/>]";
        var totolStrLength = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                totolStrLength++;
                // After every eight counted characters a newline is added and the count restarts.
                if (totolStrLength != 0 && totolStrLength % 8 == 0 && totolStrLength != _headStr.Length - 1)
                {
                    totolStrLength = 0;
                    sb.Append("\n");

                }
            }

        }
        return sb.ToString();
    }
    #endregion
}
