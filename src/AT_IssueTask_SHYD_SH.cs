/*
 * Starts the task on the first accepted trigger click by showing the trigger chat and initialising
 * the items, then opens game panel 3 from the chat callback. Each later trigger click opens panel
 * 3 immediately and re-shows the chat. While isChatAni is set, trigger clicks return early; the
 * chat callbacks clear it.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_SHYD_SH : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);

                chatModel.ShowChat(
                    triggerEle.ChatPos.position,
                    triggerChatStr,
                    GetChatStr(), () =>
                    {
                        LevelSceneMananger.Instance.Click_OpenGamePanel(3);
                        isChatAni = false;
                    }, true, chatOffset);

                InitATItem();
            }
            else
            {
                FailToCLick();
            }

        }

        else
        {
            LevelSceneMananger.Instance.Click_OpenGamePanel(3);
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }

    }

}
