/*
 * Runs a task tied to the winTrigger collider. Triggering the task opens the chat, sets up the
 * items and enables winTrigger. Completing or manually failing the task disables it before the
 * base handling runs.
 */
using UnityEngine;

public class AT_IssueTask_WQGJ_SD : AT_IssueTask
{
    public TC_Game3_WQGJ_SD tC_Game3_WQGJ_SD;
    public BoxCollider2D winTrigger;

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

                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
                // Enabled only once the collect box has accepted the task.
                winTrigger.enabled = true;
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
    public override void  CompleteTask(Vector3 completePos )
    {
        // The collider is turned off before base.CompleteTask, matching the order in
        // TaskManualFail.
        winTrigger.enabled = false;
        base.CompleteTask(completePos);
    }
    public override void TaskManualFail()
    {
        winTrigger.enabled = false;
        base.TaskManualFail();
    }
}
