/*
 * Two nearly identical new-guide issue tasks. AT_IssueTask_JNP0 pairs with Game0_JiNian1_TC, the
 * first guide save flag and the left-side guide objects; AT_IssueTask_JNP1 pairs with
 * Game1_JiNian2_TC, the second flag and the right side. A panel hands itself in through
 * TriggerGame, which also clicks the trigger element. The first click opens the task chat and
 * later clicks re-show it. When the panel's puzzle is solved, CompleteTask ends the chat and
 * starts a guide step whose callback grants gold, saves the flag, hides that side's finger and
 * entry box, and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class AT_IssueTask_JNP0 : AT_IssueTask
{
    /// <summary>
    /// Set by TriggerGame. TaskGot calls CloseWindow on it, so TriggerGame must have run before the
    /// reward can be collected.
    /// </summary>
    private Game0_JiNian1_TC tc_comp;

    [InspectorAddTileAndStyleAttribute("奖励金币", "")]
    public int getMoney;
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true,"下次再来帮我把！");

        // The reward, save flag, finger hiding and panel close all happen inside this guide
        // callback, so none of them run when NewGuideMgr.instance is null.
        if (NewGuideMgr.instance != null)
        {
            NewGuideMgr.instance.StartGuide(21, () => 
            {
                TaskGot();
                LevelMananger_NewGuide lmg = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;

                HCUtils.Hide(lmg.leftFinger);
                lmg.left_entry.SetBoxState(false);

                // A zero scale hides the thought object without deactivating it.
                lmg.think_obj1.localScale = new Vector3(0,0,0);
            });
        }
    }

    public override void TaskGot()
    {
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount += getMoney;
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
        triggerEle.TaskFinish();
        // The flag is saved before the panel closes. Game0_JiNian1_TC's CloseWindow reads the
        // guide flags to choose the next guide step.
        MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1 = true;
        tc_comp.CloseWindow();
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while a chat bubble is animating. The chat callbacks clear it
        // again.
        if (isChatAni)
            return;
        isChatAni = true;
        // The first click triggers the task, opens the chat for 6 seconds and sets up the task
        // items. Any later click only re-shows the existing chat for 2 seconds.
        if (!isTaskTrigger)
        {
            TriggerTask();
            triggerEle.TriggerGame();
            chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
            chatModel.chatStrDuringTime = 6f;
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => 
            {
                isChatAni = false;
            },true, chatOffset);
            InitATItem();
        }
        else
        {
            chatModel.chatStrDuringTime = 2f;
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => 
            {
                isChatAni = false;
            });
        }
    }

    public void TriggerGame(Game0_JiNian1_TC comp)
    {
        // Clicks the trigger element's content, then keeps the panel so TaskGot can close it.
        triggerEle.ElementContent.Click();
        tc_comp = comp;
    }
}

public class AT_IssueTask_JNP1 : AT_IssueTask
{
    private Game1_JiNian2_TC tc_comp;

    [InspectorAddTileAndStyleAttribute("奖励金币", "")]
    public int getMoney;
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true, "下次再来帮我把！");      
        // Same flow as AT_IssueTask_JNP0 on the right side: a different guide step, rightFinger,
        // right_entry and think_obj2.
        if (NewGuideMgr.instance != null)
        {
            NewGuideMgr.instance.StartGuide(23, () =>
            {
                TaskGot();
                LevelMananger_NewGuide lmg = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;

                HCUtils.Hide(lmg.rightFinger);
                lmg.right_entry.SetBoxState(false);

                lmg.think_obj2.localScale = new Vector3(0, 0, 0);
            });
        }
    }

    public override void TaskGot()
    {
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount += getMoney;
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
        triggerEle.TaskFinish();
        // Saving the second flag lets Game0_JiNian1_TC's CloseWindow take its scene-loading
        // branch.
        MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2 = true;
        tc_comp.CloseWindow();
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            TriggerTask();
            triggerEle.TriggerGame();
            chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
            chatModel.chatStrDuringTime = 6f;
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
            {
                isChatAni = false;
            }, true, chatOffset);
            InitATItem();
        }
        else
        {
            // Unlike AT_IssueTask_JNP0, the re-show keeps whatever chatStrDuringTime the model
            // already has.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    public void TriggerGame(Game1_JiNian2_TC comp)
    {
        triggerEle.ElementContent.Click();
        tc_comp = comp;
    }
}
