/*
 * Adds an npc interaction and a panel entry to the task. Clicking npc1 plays a short move, swaps
 * npc2's visible child and shows the box. It also gives npc2 a temporary chat text from config
 * 2207 and shrinks the trigger element. Completing or closing the task restores npc2's saved chat
 * text. The trigger element opens game panel 1 once the collect box accepts the task.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_PHTMX_MELSATOR : AT_IssueTask
{
    public AT_TaskItem npc1, npc2;
    public Transform box, blisters;

    string chat_npc2;
    public override void InitTask()
    {
        base.InitTask();

        // Captured before the tween so npc1 can snap back after it.
        var originalPos_npc1 = npc1.transform.localPosition;

        npc1.ElementContent.SetL_ClickAction(delegate
        {
            npc1.ElementContent.SetBoxState(false);
            npc1.transform.DOLocalMove(new Vector3(-1.6f, 3.1f, 0), 0.5f).OnComplete(delegate
            {
                HCUtils.Hide(npc2.ElementContent.transform.GetChild(0));
                HCUtils.Show(npc2.ElementContent.transform.GetChild(1));
                HCUtils.Show(box);
                npc1.transform.localPosition = originalPos_npc1;

                // Saved before being overwritten so CompleteTask and CloseTask can put it back.
                chat_npc2 = npc2.chatStr;

                npc2.chatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(2207).Item1;
                npc2.ClickChat();

                triggerEle.transform.DOScale(new Vector3(0.45f, 0.45f, 0.45f), 0.5f);
                triggerEle.transform.DOLocalMoveY(2.3f, 0.5f);
            });
        });        
    }

    protected override void ClickTriggerEle()
    {
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                // Marks the task as triggered without calling TriggerTask, then opens the panel;
                // later clicks open the panel directly.
                isTaskTrigger = true;
                triggerEle.TriggerGame();
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        npc2.chatStr = chat_npc2;
    }

    public override void CloseTask()
    {
        base.CloseTask();
        npc2.chatStr = chat_npc2;
    }
}
