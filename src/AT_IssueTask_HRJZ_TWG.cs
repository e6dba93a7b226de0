/*
 * Runs a chain of hand-offs. The trigger NPC starts the task and element 0 shows a hint chat;
 * clicking it makes element 1 show the next hint, and clicking that activates element 2, whose
 * click completes the task. The original chat texts of elements 0 and 1 are saved when the chain
 * starts and put back on completion or timeout. isClick keeps each step from running twice and
 * forces step 0 before step 1.
 */
using UnityEngine;
#pragma warning disable CS0246

public class AT_IssueTask_HRJZ_TWG : AT_IssueTask
{
    /// <summary>
    /// Hint texts for elements 0 and 1. They are replaced by configured texts 604–605 before
    /// InitATItem reads valueStr[0].
    /// </summary>
    private string[] valueStr = { "玩具吗？已经不在我这里了，我给了戴帽子的同学。", "是这个玩具吗？给你。" };
    /// <summary>
    /// Saved chatStr of elements 0 and 1, restored by CompleteTask and TaskTimeOut.
    /// </summary>
    private string[] setStr = { "", "" };
    private bool[] isClick = new bool[2];
    [Space(20)]
    public GameObject showObj;
    public override void InitTask()
    {
        base.InitTask();
        showObj.Hide();
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Every element gets local Z -4 and an open box, but only element 0 gets a click
            // action here. Element 1 gets its action in step 0, and element 2 gets its action in
            // step 1.
            ATelements[i].transform.SetLocalPositionZ(-4);
            ATelements[i].ElementContent.SetBoxState(true);
        }
        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        ATelements[0].Init_Chat(true, valueStr[0]);
        ATelements[0].isShowTipsEffect = true;
        // Elements 0 and 1 are cast to AT_TaskItem_HRJZ_TWG, so they must be of that type. Colour
        // 1 marks the active hint, and completion sets both back to 0.
        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        ((AT_TaskItem_HRJZ_TWG)ATelements[0]).ChangeClickChatColor(1);
        ATelements[0].ElementContent.AddL_ClickAction(() =>
        {
            ClickAchieveItem(0);
        });
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                // Loaded before InitATItem so that element 0's hint uses the configured text.
                valueStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(604, 605).str;
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), ()=>{ isChatAni = false; },true, chatOffset);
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
        switch (clickItemIndex)
        {
            case 0:
                if (!isClick[0])
                {
                    ATelements[1].Init_Chat(true, valueStr[1]);
                    ATelements[0].isShowTipsEffect = false;
                    ATelements[1].isShowTipsEffect = true;
                    MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
                    ((AT_TaskItem_HRJZ_TWG)ATelements[1]).ChangeClickChatColor(1);
                    ATelements[1].ElementContent.AddL_ClickAction(() =>
                    {
                        ClickAchieveItem(1);
                    });
                    isClick[0] = true;
                }
                break;
            case 1:
                // Step 1 runs only after step 0, so clicking element 1 early does nothing.
                if (isClick[0] && !isClick[1])
                {
                    ATelements[2].gameObject.SetActive(true);
                    ATelements[2].isShowTipsEffect = true;
                    ATelements[1].isShowTipsEffect = false;
                    MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
                    // Element 2's click closes its box, flies it up and completes the task at the
                    // origin.
                    ATelements[2].ElementContent.SetL_ClickAction(() =>
                    {
                        ATelements[2].ElementContent.SetBoxState(false);
                        ATelements[2].TaskMoveUp(Vector3.zero);
                        CompleteTask(Vector3.zero);
                        for (int i = 0; i < 2; i++)
                        {
                            ((AT_TaskItem_HRJZ_TWG)ATelements[i]).ChangeClickChatColor(0);
                        }
                    });
                    isClick[1] = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ends the task without calling the base version. It marks the task ended, reports it
    /// finished, closes the chat, ends the NPC with a fixed text and restores the two saved chats.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true, "下次再来帮我把！");
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
    }
    public override void TaskTimeOut()
    {
        // After the base timeout, restores the saved chats and closes element 2's box.
        base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].ElementContent.SetBoxState(false);
    }
}
