/*
 * Runs a four-stage find-the-items task. Clicking the trigger NPC starts it, and the items are
 * then enabled stage by stage: elements 0–1, 2–4, 5–6 and 7–8. A stage moves on when its count in
 * _nowCount reaches its target in _setCount. Every item click goes through ClickAchieveItem, which
 * counts the click for the current progressIndex. GetProgress then advances the stage, moves the
 * NPC and refreshes its bubble, and the count is reported to the collect box. A click action added
 * after each item's own handler enables the next batch once the stage has moved on.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class AT_IssueTask_DJJB_NX : AT_IssueTask
{
    [Space(20)]

    public Transform[] pos;
    /// <summary>
    /// Target per stage, indexed by progressIndex. Each value matches the size of that stage's
    /// batch in InitNextItem, and the four sum to 9, which ClickAchieveItem compares with
    /// ATelements.Count.
    /// </summary>
    private int[] _setCount = { 2, 3, 2, 2 };
    /// <summary>
    /// Finds per stage. Only the entry at the current progressIndex is incremented, so earlier
    /// entries keep their final totals.
    /// </summary>
    private int[] _nowCount = { 0, 0, 0, 0 };
    /// <summary>
    /// GetProgress reads entries 0 to 2, one for the end of each of the first three stages. The
    /// array is replaced by configured text when the task is triggered.
    /// </summary>
    private string[] npcChat = {"因为种种原因他们不得不一起面对敌人。"
                            ,"虽然打败了敌人，但男主重伤，女主细心照顾，两人渐生情愫。"
                            ,"最后他们幸福的在一起了，还得到了一把传世好剑！"};

    private int progressIndex;      //当前进度
    private bool isOverOneTimes;    //是否完成了一次目标,闪之前刷新成下一个目标的文本

    /// <summary>
    /// Makes the trigger element clickable and routes its clicks to ClickTriggerEle. The items stay
    /// inactive until the task is triggered and InitATItem runs.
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
        // Enables only stage 0's two items; InitNextItem enables each later batch.
        for(int i = 0; i < 2;i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
            // Added after the collect handler. On the second stage-0 find the count is 2/2 and
            // GetProgress has already set progressIndex to 1, so InitNextItem enables elements
            // 2–4.
            ATelements[i].ElementContent.AddL_ClickAction(delegate { if (_nowCount[0] == _setCount[0]) { InitNextItem(); } });
        }
    }

    private void InitNextItem()
    {
        // Copied into a local so each lambda below compares against the stage it was built for,
        // not against the changing progressIndex.
        int index = progressIndex;
        switch (index)
        {
            case 0:
                for (int i = 0; i < 2; i++)
                {
                    HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[i].ElementContent.SetBoxState(true);
                    ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
                }
                break;
            // Stage 1 has three items (elements 2–4), matching _setCount[1] = 3. The later batches
            // have two items each.
            case 1:
                for (int i = 2; i < 5; i++)
                {
                    HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[i].ElementContent.SetBoxState(true);
                    ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
                    // The stage these items belong to has finished once progressIndex has moved past
                    // it, because GetProgress advances the index by the time this runs.
                    ATelements[i].ElementContent.AddL_ClickAction(delegate { if (progressIndex > index) { InitNextItem(); } });
                }
                break;
            case 2:
                for (int i = 5; i < 7; i++)
                {
                    HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[i].ElementContent.SetBoxState(true);
                    ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
                    ATelements[i].ElementContent.AddL_ClickAction(delegate { if (progressIndex > index) { InitNextItem(); } });
                }
                break;
            case 3:
                // This last batch also chains InitNextItem. GetProgress only advances from stages
                // 0–2, so progressIndex stops at 3 and progressIndex > 3 does not hold.
                for (int i = 7; i < 9; i++)
                {
                    HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);
                    ATelements[i].InitControlAndID(this);
                    int temp = i;
                    ATelements[i].ElementContent.SetBoxState(true);
                    ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
                    ATelements[i].ElementContent.AddL_ClickAction(delegate { if (progressIndex > index) { InitNextItem(); } });
                }
                break;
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
        if (!isOverOneTimes) { chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true); }
        
        //飞到右上角
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        //闪光晕开提示
        if (isEleShowEffect) { ATelements[clickItemIndex].ShowEffect(); }
        //完成条件后，显示任务完成
        if (_nowCount[0] + _nowCount[1] + _nowCount[2] + _nowCount[3] == ATelements.Count) {
            // Example: 2 + 3 + 2 + 2 = 9 finds equals a nine-element list. Stage 3 never advances
            // progressIndex, so the bubble reads 2/2 at the end.
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Clicks are ignored while isChatAni is set; the ShowChat and ReShowChat callbacks clear it.
    /// The first accepted click starts the task, and later clicks only re-show the bubble.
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
                // The stage lines are loaded before any find can need them. chatModel is assigned
                // before InitATItem, so item clicks, which flash the bubble, find it set.
                npcChat = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1600, 1602).Item1;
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
    /// Returns the current stage's count in red rich text, e.g. 1/3 during stage 1. It returns an
    /// empty string when counts are hidden.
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
    /// Called right after a find is counted. When the current stage (0–2) reaches its target, it
    /// sets the bubble to that stage's line, moves the NPC to pos[stage] and advances
    /// progressIndex. GetChatStr and GetTaskCountInfo then report the next stage, e.g. 0/2 after
    /// stage 1's third item. isOverOneTimes tells ClickAchieveItem that the bubble is already
    /// refreshed.
    /// </summary>
    private void GetProgress()
    {
        isOverOneTimes = false;
        if (_nowCount[progressIndex] == _setCount[progressIndex] && progressIndex <= 2)
        {
            isOverOneTimes = true;
            triggerChatStr = npcChat[progressIndex];
            triggerEle.transform.position = pos[progressIndex].position;
            if (isChatAni)
            {
                // A running bubble is ended first and re-shown in the callback. If that callback
                // runs after EndChat returns, progressIndex has already been incremented and
                // GetChatStr shows the next stage.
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
                // Marks the re-show as animating, so trigger clicks wait until it finishes.
                isChatAni = true;
                chatModel.ReShowChat(triggerEle.ChatPos.position,
                    delegate { isChatAni = false; });
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            }
        }
        
    }

    /// <summary>
    /// isAutoAdd previews the count after one more find, e.g. 1/2 while stage 0 is at 0 of 2. Only
    /// the current stage is reported.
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


    public override void CompleteTask(Vector3 completePos)
    {
        // pos[3] is the NPC's final spot and GetProgress uses pos[0]–pos[2], so pos needs four
        // entries.
        triggerEle.transform.position = pos[3].position;
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null) { chatModel.EndChat(null); }
        triggerEle.TaskEnd(true, "下次再来帮我把！");
    }
}
