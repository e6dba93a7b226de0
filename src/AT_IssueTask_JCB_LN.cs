/*
 * Issue task whose trigger click, once the collect box accepts it, starts the task, shows its chat
 * bubble, sets up the items and opens game panel 2 three seconds later. A repeat click re-shows
 * the bubble and schedules the same panel again. Closing the task also raises a challenge-fail
 * window with text ID 2509 when the linked game window's tcState is set, and that window's
 * callback closes the game window.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_JCB_LN : AT_IssueTask
{
    public TC_Game3_JCB_LN tC_Game3_JCB_LN;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry until the bubble callback clears it, so fast clicks do not
        // stack bubbles.
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                TriggerTask();
                triggerEle.TriggerGame();

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isTriggerEle: true, chatOffset);

                InitATItem();

                // The timer runs apart from the bubble callback, so each accepted or repeat click
                // schedules its own panel opening.
                HCUtils.TimeTween(3f, null, () =>
                {
                    MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
                });
            }
            else { FailToCLick(); }

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });

        HCUtils.TimeTween(3f, null, () =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    public override void CloseTask()
    {
        base.CloseTask();
        if (tC_Game3_JCB_LN.tcState)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                tC_Game3_JCB_LN.CloseWindow();
            }, 2509);
        }
    }
}
