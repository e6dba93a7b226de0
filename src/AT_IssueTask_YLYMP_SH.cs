/*
 * On the first successful trigger click, this issue task shows the trigger chat, opens game panel
 * 0 when that chat finishes and sets up the task items. Later clicks open the panel at once and
 * re-show the chat.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YLYMP_SH : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        // Cleared in the chat callbacks below, so clicks are ignored while a chat is playing.
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                //这里件事情触发
                TriggerTask();

                //点击事物触发游戏
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => {
                    MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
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
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }
}
