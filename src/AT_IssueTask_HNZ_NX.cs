/*
 * Runs a collect task whose bubble counts two item groups separately: elements 0–2 and the rest,
 * each shown out of 3. Triggering loads three text fragments, builds the bubble with SetStr and
 * enables the items. Each find updates the base count and the group count, then rebuilds and wraps
 * the bubble text. The task completes when the base count reaches a non-zero target.
 */
using UnityEngine;
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;

public class AT_IssueTask_HNZ_NX : AT_IssueTask
{
    /// <summary>
    /// Finds per group: [0] for elements 0–2 and [1] for elements 3 and above.
    /// </summary>
    private int[] count_ele = new int[2];
    /// <summary>
    /// Three fragments that SetStr joins around the two counts. They are replaced by configured
    /// text on trigger.
    /// </summary>
    private string[] info = { "今天我要去给未婚妻家送上催妆礼，需要蒸饼", "、羊肉", ",它们都用碗装起来了，帮我找找吧。"};

    protected override void ClickTriggerEle()
    {
        //如果还没触发任务
        if (isChatAni) { return; }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1604, 1606).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                //初始化任务目标
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position,triggerChatStr,GetChatStr(), delegate { isChatAni = false; }, false, ChatOffset.mid);
                //初始化收集物
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position,
                delegate { isChatAni = false; });
        }  
    }

    //收集完成物品
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        //播放音效
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        //关闭碰撞体
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        //一般只会用到外侧的计数
        AddTaskInfo();
        //记录线索收集状态
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        // The group count and bubble text are rebuilt before FlashChatStr, so the bubble already
        // includes this find.
        SetTaskInfo(clickItemIndex);
        SetStr();
        //变更气泡提示
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(),false);
        //飞到右上角
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        //闪光晕开提示
        if (isEleShowEffect) { ATelements[clickItemIndex].ShowEffect(); }
        
        //完成条件后，显示任务完成
        if (nowCount == setCount && setCount != 0) {
            // The setCount != 0 check keeps a target of 0 from ending the task at 0 == 0.
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        if (index  < 3)
        { 
            count_ele[0]++; 
        }
        else
        { 
            count_ele[1]++; 
        }
    }

    private void SetStr()
    {
        string temp1 = HCUtils.AddRichColor(count_ele[0] + "/" + 3, "8C1111");
        string temp2 = HCUtils.AddRichColor(count_ele[1] + "/" + 3, "8C1111");

        // Group 1's count goes after the first fragment and group 0's after the second, e.g.
        // fragment0 + 1/3 + fragment1 + 2/3 + fragment2.
        triggerChatStr = info[0] + temp2 + info[1] + temp1 + info[2];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Adds a newline after every 8 counted characters, and count resets after each break. The
    /// pattern is a single character class, so any one character listed in the brackets (such as
    /// &lt;, =, #, 1 or 8) is copied but not counted.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string charParten = "[<color=\"#8C1111/>]";
        int count = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), charParten))
            {
                count++;
                if ( count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
                {
                    count = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
}
