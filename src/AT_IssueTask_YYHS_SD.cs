/*
 * Runs a task tied to the tC_Game2_YYHS_SD window. Triggering the task also enables
 * elementContent's box. Ending or completing it closes the window and turns that box off again,
 * and completion also shows yuhe.
 */
using HCSDK;
using UnityEngine;

public class AT_IssueTask_YYHS_SD : AT_IssueTask
{
    public GameObject yuhe;
    public ElementContent elementContent;
    public TC_Game2_YYHS_SD tC_Game2_YYHS_SD;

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

                // Turned on only after the collect box accepts the task.
                elementContent.SetBoxState(true);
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

    protected override void TaskEnd()
    {
        // Here the cleanup runs before base.TaskEnd.
        tC_Game2_YYHS_SD.CloseWindow();
        elementContent.SetBoxState(false);
        base.TaskEnd();
    }
    public override void CompleteTask(Vector3 completePos)
    {
        // Here the base completion runs first; then the window closes, the box goes off and yuhe
        // is shown.
        base.CompleteTask(completePos);
        tC_Game2_YYHS_SD.CloseWindow();
        elementContent.SetBoxState(false);
        HCUtils.Show(yuhe);
    }
}
