/*
 * Runs a task in which clicking the trigger element, if the collect box accepts the task, starts
 * it, opens the task chat and gives each task item one line of text to say. Clicking an item turns
 * its box off at once. After a TimeTween of 3 the click is counted and reported to the collect
 * box, the chat text is refreshed, and the task completes once nowCount reaches a non-zero
 * setCount.
 */
using DG.Tweening;
using HCSDK;
using UnityEngine;

public class AT_IssueTask_LZZY_SD : AT_IssueTask
{
    private string[] valueStr = new string[5] { "我知道一个关于画皮的故事", "我知道一个关于地府判官的故事", "我知道一个关于穷书生和香獐子的故事", "我知道一个关于牡丹的故事", "我知道一个关于狐狸小妖的故事" };

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks repeated trigger clicks until a chat callback sets it back to false.
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();

                // The config text replaces the built-in lines before any item reads them. Item i
                // takes valueStr[i], so the array needs at least ATelements.Count entries.
                valueStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2300, 2304).Item1;
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();

                for (int i = 0; i < ATelements.Count; i++)
                {
                    int temp = i;
                    (ATelements[temp] as AT_TaskItem_LZZY_SD).ChangeClickChatColor(1);
                    ATelements[temp].Init_Chat(true, valueStr[temp]);
                    // temp copies i so each closure keeps its own index rather than the loop's
                    // final value.
                    ATelements[temp].ElementContent.AddL_ClickAction(delegate
                    {
                        ClickAchieveItem(temp);
                    });
                }
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // Once the task is triggered, a further click only re-shows the existing chat.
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
        ATelements[clickItemIndex].isShowTipsEffect = false;

        // The box is turned off before the delay, and counting, reporting and the completion check
        // all wait for this TimeTween of 3 to end.
        HCUtils.TimeTween(3, null, delegate
        {
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);

            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }
            // The setCount != 0 check keeps a task with no target from completing while nowCount
            // is still 0.
            if (nowCount == setCount && setCount != 0)
            {
                CompleteTask(ATelements[clickItemIndex].ChatPos.position);
            }
        });
    }
}
