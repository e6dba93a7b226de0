/*
 * Runs a two-stage find-the-items task. After the trigger NPC is clicked, elements 0–1 are
 * enabled. Once both are found, the NPC's line changes and elements 2–6 are enabled for a second
 * target of five. ClickAchieveItem counts each find against progressIndex, and GetProgress
 * advances the stage and refreshes the bubble. The collect box then receives the updated count,
 * and the task completes when the two stage counts sum to the element count.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class AT_IssueTask_HLPY_NX : AT_IssueTask
{
    /// <summary>
    /// Targets per stage: 2 + 5 = 7. This matches batches 0–1 and 2–6 and the element count that
    /// ClickAchieveItem checks.
    /// </summary>
    private int[] _setCount = { 2, 5 };
    private int[] _nowCount = { 0, 0 };
    /// <summary>
    /// Used as the bubble line once stage 0 is done. It is overwritten by configured text when the
    /// task is triggered.
    /// </summary>
    private string npcChat = "然后发现准备好的藏宝图也不见了！有些藏宝图是撕碎的，找的时候要注意下";

    private int progressIndex;      //当前进度
    private bool isOverOneTimes;    //是否完成了一次目标,闪之前刷新成下一个目标的文本

    /// <summary>
    /// Makes the trigger element clickable and sends its clicks to ClickTriggerEle; the items wait
    /// for the trigger.
    /// </summary>
    public override void InitTask()
    {
        finishElement.isInit = true;
        ChangeATElementState(true);
        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.InitTriggerState(finishElement, this,true);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
    }

    //初始化文件道具
    protected override void InitATItem()
    {
        // Enables only stage 0's two items, giving each a collect handler bound to its own index.
        for (int i = 0; i < 2; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
            // After the second stage-0 find the count is 2/2 and progressIndex is already 1, so
            // this enables elements 2–6. The condition stays true afterwards, but both stage-0
            // colliders are off by then.
            ATelements[i].ElementContent.AddL_ClickAction(delegate { if (_nowCount[0] == _setCount[0]) { InitNextItem(); } });
        }
    }

    /// <summary>
    /// Stage 1 is the last stage, so no further batch is chained. The task ends through the sum
    /// check in ClickAchieveItem.
    /// </summary>
    private void InitNextItem()
    {
        for (int i = 2; i < 7; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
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
        AddNowCount(progressIndex);
        //整理进度
        GetProgress();
        //记录线索收集状态
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        //变更气泡提示
        if(!isOverOneTimes){ chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true); }
        
        //飞到右上角
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        //闪光晕开提示
        if (isEleShowEffect) { ATelements[clickItemIndex].ShowEffect(); }
        //完成条件后，显示任务完成
        if (_nowCount[0] + _nowCount[1] == ATelements.Count)
        {
            // Example: 2 finds in stage 0 plus 5 in stage 1 gives 7, equal to a seven-element
            // list.
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Clicks are ignored while a bubble animates. The first accepted click starts the task and
    /// later ones re-show the bubble.
    /// </summary>
    protected override void ClickTriggerEle()
    {
        //如果还没触发任务
        if (isChatAni) { return; }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // The second-stage line is loaded before chatModel and the items are set up. Items
                // are enabled last, so their clicks find chatModel assigned.
                npcChat = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1603).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                //初始化任务目标
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position,triggerChatStr,GetChatStr(), delegate { isChatAni = false; },true,chatOffset);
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

    /// <summary>
    /// Returns the current stage's count as red rich text, e.g. 3/5, or an empty string when counts
    /// are hidden.
    /// </summary>
    protected override string GetChatStr()
    {
        if (isShowCount)
        {
            return HCUtils.AddRichColor(_nowCount[progressIndex] + "/" + _setCount[progressIndex], "8C1111"); ;
        }
        return string.Empty;
    }


    private void AddNowCount(int index)
    {
        _nowCount[index]++;
    }

    /// <summary>
    /// Only stage 0 can advance (progressIndex &lt; 1), so progressIndex ends at 1. After stage 0's
    /// second find, the bubble line is swapped, the index is advanced and the bubble is re-shown.
    /// From then on the bubble and the collect box report 0/5.
    /// </summary>
    private void GetProgress()
    {
        isOverOneTimes = false;
        if (_nowCount[progressIndex] == _setCount[progressIndex] && progressIndex < 1)
        {
            isOverOneTimes = true;
            triggerChatStr = npcChat;
            if (isChatAni)
            {
                // If a bubble is animating it is ended first and re-shown from the callback. The
                // index is raised straight after the EndChat call.
                chatModel.EndChat(()=> 
                {
                    isChatAni = true;
                    chatModel.ReShowChat(triggerEle.ChatPos.position,
                    delegate { isChatAni = false; });
                    chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
                });
                
                progressIndex++;
            }
            else
            {
                progressIndex++;
                isChatAni = true;
                chatModel.ReShowChat(triggerEle.ChatPos.position,
                    delegate { isChatAni = false; });
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            }
           
        }
        
    }

    /// <summary>
    /// isAutoAdd adds one to the reported count, e.g. 3/5 when stage 1 holds 2.
    /// </summary>
    public override string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
        {
            return (_nowCount[progressIndex] + 1) + "/" + _setCount[progressIndex];
        }
        else
        {
            return _nowCount[progressIndex] + "/" + _setCount[progressIndex];
        }
    }
}
