/*
 * Adds decoy items to a find task: accepting the task sets up the real items and registers a click
 * on every decoy in fadeScissor. A decoy click waits 0.25 seconds and opens a challenge-fail
 * popup, whose callback opens a play-again popup that is handed GameFail, which fails the task
 * through TaskManualFail. Both failing and completing clear the decoys' chat text.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_WMZJD_BJ : AT_IssueTask
{
    [Header("四把假剪刀")]
    public AT_TaskItem[] fadeScissor;

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            bool isGot = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            if (isGot)
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
                // Runs after InitATItem, once the task has been accepted; before that, the decoys
                // have no action from this class.
                InitFadeScissorItem();
            }
            else { FailToCLick(); }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    private void FadeScissorItemAction()
    {
       HCUtils.TimeTween(0.25f, null, () =>
       {
           MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
           {
               // GameFail is passed as the second callback, and the first is null.
               MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(null, GameFail, 713, achievementID);
           }, 714, achievementID);
       });
    }

    private void GameFail()
    {
        TaskManualFail();
    }

    private void InitFadeScissorItem()
    {
        for (int i = 0; i < fadeScissor.Length; i++)
        {
            fadeScissor[i].ElementContent.AddL_ClickAction(() => { FadeScissorItemAction(); });
        }
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // Clears each decoy's chat, the same reset that CompleteTask does.
        for (int i = 0; i < fadeScissor.Length; i++)
        {
            fadeScissor[i].Init_Chat(false, "");
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        for (int i = 0; i < fadeScissor.Length; i++)
        {
            fadeScissor[i].Init_Chat(false, "");
        }
    }

}
