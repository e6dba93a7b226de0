/*
 * Runs a chain task across five people: only the person whose turn it is reacts to a click, and
 * each correct click arms the next person with a configured line, a tip effect and a highlighted
 * chat color. Accepting the task loads the five lines from config, and InitATItem then arms person
 * 0. The fifth click completes the task after one second, and completion or timeout puts back
 * every person's original chat text from setStr.
 */
using RedScarf.UGUI;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_LBJBX_BJ : AT_IssueTask
{
    /// <summary>
    /// These are default lines, replaced from config entries 707 to 711 on acceptance; index k is
    /// the line shown when person k is armed.
    /// </summary>
    string[] personStr = new string[] { "广场遛鸟的李大爷送我的好鞋。", "大楼上的蜘蛛人儿子给买的。", "广场上跳舞的我妈，给我带的。",
    "旁边《老北京布鞋》去买一双吧，穿着可舒服了。", "舒适透气的老北京布鞋，小伙儿来一双吗？" };

    /// <summary>
    /// Holds each person's original chatStr, cached by InitATItem so CompleteTask and TaskTimeOut
    /// can restore it.
    /// </summary>
    string[] setStr = new string[] { "", "", "", "", "" };

    /// <summary>
    /// Index of the person whose click moves the chain on next.
    /// </summary>
    int nextClickIndex = 0;

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            bool isGot = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            if (isGot)
            {
                // This must come before InitATItem, which reads personStr[0] to arm the first
                // person.
                personStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(707, 711).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
            }
            else { FailToCLick(); }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// Replaces the base setup. It needs at least five elements, each an AT_TaskItem_LBJBX_BJ;
    /// otherwise the casts with as give null and the calls on them throw.
    /// </summary>
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        { 
            ATelements[i].transform.SetLocalPositionZ(-4);
            ATelements[i].ElementContent.SetBoxState(true);
        }
        // Restarts the chain so that only person 0 accepts the next click.
        nextClickIndex = 0;
        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        setStr[2] = ATelements[2].chatStr;
        setStr[3] = ATelements[3].chatStr;
        setStr[4] = ATelements[4].chatStr;
        ATelements[0].Init_Chat(true, personStr[0]);
        ATelements[0].isShowTipsEffect = true;
        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        (ATelements[0] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(1);
        // Only person 0 gets a click action here; each later person gets one as the chain reaches
        // them.
        ATelements[0].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(0); });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Out-of-turn clicks, including repeat clicks on someone already passed, are ignored.
        // Example: with nextClickIndex at 2, a click on person 1 returns here.
        if (clickItemIndex != nextClickIndex) return;
        nextClickIndex++;
        // Each branch k from 0 to 3 moves the tip effect from person k to person k+1 and arms k+1.
        if(clickItemIndex == 0) {
            ATelements[1].Init_Chat(true, personStr[1]);
            (ATelements[1] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(1); });
            ATelements[0].isShowTipsEffect = false;
            ATelements[1].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }
        if(clickItemIndex == 1)
        {
            ATelements[2].Init_Chat(true, personStr[2]);
            (ATelements[2] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(1);
            ATelements[2].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(2); });
            ATelements[1].isShowTipsEffect = false;
            ATelements[2].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }
        if (clickItemIndex == 2)
        {
            ATelements[3].Init_Chat(true, personStr[3]);
            (ATelements[3] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(1);
            ATelements[3].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(3); });
            ATelements[2].isShowTipsEffect = false;
            ATelements[3].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }
        if(clickItemIndex == 3)
        {
            ATelements[4].Init_Chat(true, personStr[4]);
            (ATelements[4] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(1);
            ATelements[4].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(4); });
            ATelements[3].isShowTipsEffect = false;
            ATelements[4].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }
        // This method never calls AddTaskInfo, so completion comes from the timed CompleteTask
        // call rather than from a found-count check.
        if (clickItemIndex == 4)
        {
            ATelements[4].isShowTipsEffect = false;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
            HCUtils.TimeTween(1f, null, () =>
            {
                CompleteTask(Vector3.zero);
            });
            // Chat colors return to state 0 right away, before the one-second completion fires.
            for (int i = 0; i < ATelements.Count; i++)
            {
                (ATelements[i] as AT_TaskItem_LBJBX_BJ).ChangeClickChatColor(0);
            }
        }
    }

	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
        // Restores the cached original text for all five people; TaskTimeOut does the same.
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
        ATelements[4].Init_Chat(true, setStr[4]);
    }

	public override void TaskTimeOut()
	{
		base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
        ATelements[4].Init_Chat(true, setStr[4]);
    }
}
