/*
 * Drives a trigger element that starts the task with a chat on the first click and opens game
 * panel 4 on later clicks. Starting the task also hands this task to tc_comp.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_LJ_MELSATOR : AT_IssueTask
{
    public TC_Game4_LongJiao_MELSATOR tc_comp;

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

                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // The first chat stays up for 5 seconds; its callback puts the duration back to 3.
                chatModel.chatStrDuringTime = 5f;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    chatModel.chatStrDuringTime = 3f;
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
            // Ends any open chat and clears the flag before opening the panel, so the guard above
            // does not block later clicks.
            chatModel?.EndChat();
            isChatAni = false;
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerTask(this);
    }
}
