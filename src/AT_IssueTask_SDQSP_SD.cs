/*
 * Runs a quiz. Triggering the task loads the question and answer text, opens the task chat, turns
 * every item box off and starts the dialog coroutine. The coroutine asks each question but the
 * last through the trigger's chat, then has each item speak its answer in turn. Only after all
 * rounds does it enable the item boxes and ask the final question. Picking item 1 completes the
 * task and any other item fails it; either way every box goes off, so only one answer counts.
 */
using HCSDK;
using System.Collections;
using UnityEngine;

public class AT_IssueTask_SDQSP_SD : AT_IssueTask
{
    /// <summary>
    /// npc's last entry is the final question and the others are asked in the dialog rounds;
    /// player1 to player4 each need one answer per round.
    /// </summary>
    private string[] npc = new string[4] { "冬瓜、黄瓜、西瓜、南瓜都能吃，什么瓜不能吃？", "盆里有6只馒头，6个小朋友每人分到1只，但盆里还留着1只，为什么？", "你能以最快速度，把冰变成水吗？", "他们中是谁回答问题正确率最高，你记得吗？" };
    private string[] player1 = new string[3] { "地瓜", "最后一个小朋友把盆子一起拿走了", "把冰放到阳光下" };
    private string[] player2 = new string[3] { "傻瓜", "不知道", "“冰”字去掉两点" };
    private string[] player3 = new string[3] { "丝瓜", "其实有7个馒头", "把冰丢进热水里面" };
    private string[] player4 = new string[3] { "苦瓜", "不知道", "“冰”字去掉两点" };

    protected override void ClickTriggerEle()
    {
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
                // Config text replaces the built-in arrays before the coroutine reads them.
                npc = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2322, 2325).Item1;
                player1 = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2326, 2328).Item1;
                player2 = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2329, 2331).Item1;
                player3 = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2332, 2334).Item1;
                player4 = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2335, 2337).Item1;
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, chatOffset);
                chatModel.chatStrDuringTime = 10;
                InitATItem();

                // Boxes stay off here so no answer can be clicked while the dialog plays;
                // ChangeDialog switches each item's chat colour index to 1.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].ElementContent.SetBoxState(false);
                    (ATelements[i] as AT_TaskItem_SDQSP_SD).ChangeDialog();
                }
                StartCoroutine(dialog());
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// Binds each item's click to ClickAchieveItem but leaves its box off; dialog turns the boxes
    /// on later.
    /// </summary>
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4f);
            ATelements[i].InitControlAndID(this);

            int temp = i;
            ATelements[i].ElementContent.SetL_ClickAction(delegate
            {
                ClickAchieveItem(temp);
            });

            ATelements[i].ElementContent.SetBoxState(false);
        }
    }

    /// <summary>
    /// Timing with four questions and four items: first a 10 s wait, then three rounds of 10 s plus
    /// 5 s per item. The answer boxes therefore open after 10 + 3 × 30 = 100 seconds.
    /// </summary>
    private IEnumerator dialog()
    {
        // The trigger's box stays off until the final question has been asked.
        triggerEle.ElementContent.SetBoxState(false);
        yield return new WaitForSeconds(10);
        // npc.Length - 1 rounds leave the last entry for the final question.
        for (int i = 0; i < npc.Length - 1; i++)
        {
            chatModel.ShowChat(triggerEle.ChatPos.position, npc[i], GetChatStr(), delegate
            {
                isChatAni = false;
            }, true, chatOffset);
            yield return new WaitForSeconds(10);

            for (int j = 0; j < ATelements.Count; j++)
            {
                var obj = ATelements[j] as AT_TaskItem_SDQSP_SD;
                int temp = j;
                // Items 0 to 3 answer with player1 to player4 at round i. Any further item gets no
                // new line but still shows its current chatStr.
                switch (temp)
                {
                    case 0:
                        obj.Init_Chat(true, player1[i]);
                        break;
                    case 1:
                        obj.Init_Chat(true, player2[i]);
                        break;
                    case 2:
                        obj.Init_Chat(true, player3[i]);
                        break;
                    case 3:
                        obj.Init_Chat(true, player4[i]);
                        break;
                    default:
                        break;
                }
                obj.ElementContent.SetBoxState(false);
                // ShowDialog goes through the item's click-chat guards, so a line is skipped if
                // that item's previous chat is still showing.
                obj.ShowDialog();
                yield return new WaitForSeconds(5);
            }
        }

        // Handlers are bound again and the boxes enabled only now, after every answer has been
        // shown.
        for (int k = 0; k < ATelements.Count; k++)
        {
            int temp=k;
            ATelements[temp].ElementContent.SetL_ClickAction(delegate
            {
                ClickAchieveItem(temp);
            });
            ATelements[temp].ElementContent.SetBoxState(true);
        }
        chatModel.ShowChat(triggerEle.ChatPos.position, npc[3], GetChatStr(), delegate
        {
            isChatAni = false;
        }, true, chatOffset);
        triggerEle.ElementContent.SetBoxState(true);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Only item 1 is the right answer; the choice is final, since all boxes go off below.
        if (clickItemIndex == 1)
        {
            CompleteTask(Vector3.zero);
        }
        else
        {
            TaskManualFail();
        }

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
