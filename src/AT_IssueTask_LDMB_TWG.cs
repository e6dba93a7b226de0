/*
 * An accepted trigger click starts the task, shows the chat bubble capped at seven characters per
 * line and arms the elements. Later clicks replay the chat, and isChatAni blocks clicks until the
 * chat callback clears it.
 */
using UnityEngine;
using DG.Tweening;
#pragma warning disable CS0246

public class AT_IssueTask_LDMB_TWG : AT_IssueTask
{

    protected override void ClickTriggerEle()
    {

        if (isChatAni)
            return;
        //发布者第二次对话不让弹出框连串
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();

                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // Set before ShowChat so that the first display already wraps at 7.
                chatModel.oneLineMaxStrCount = 7;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                },true);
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
}
