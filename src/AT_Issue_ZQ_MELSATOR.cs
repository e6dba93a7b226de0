/*
 * Drives a trigger element that starts the task with a chat on the first click, once the collect
 * box accepts it. On later clicks it ends the chat and opens game panel 2.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_ZQ_MELSATOR : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        // Set before anything else, so a second click during the chat is ignored; the chat
        // callback clears it.
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();

                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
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
            chatModel?.EndChat();
            isChatAni = false;
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        }
    }
}
