/*
 * Click handler for an issue task tied to the TC_Game1_NC_BJ game panel. The first accepted click
 * claims the task through CollectBox, shows the chat, opens the game's bubble and shows its skip
 * button. Once isTaskTrigger is set, clicks only reshow the existing chat. The game's close button
 * is disabled on completion and re-enabled when the task is got, timeouts are forwarded to the
 * game, and Skip completes the task at once.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;
using Spine.Unity;
using UnityEngine.UI;
using HM;

/// <summary>
/// AT_IssueTask_ZLYYY_BJ
/// </summary>
public class AT_IssueTask_ZLYYY_BJ : AT_IssueTask
{
    [Space(20)]
    public TC_Game1_NC_BJ tC_Game1_NC_BJ;
    /// <summary>
    /// Set true when a click triggers the task and cleared again in Skip.
    /// </summary>
    [HideInInspector]
    public bool isTriggerTask;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry while a chat animation plays; every path clears it, either in
        // the chat callback or in FailToCLick.
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            // The task starts only when CollectBox accepts the claim; a refusal goes to
            // FailToCLick, which clears isChatAni.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                });
                tC_Game1_NC_BJ.OpenPaoPao();
                isTriggerTask = true;
                tC_Game1_NC_BJ.skipButton.gameObject.Show();
            }
            else FailToCLick();
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }


    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // The panel cannot be closed from here once the task is complete; TaskGot turns the button
        // back on.
        tC_Game1_NC_BJ.obj_Close.GetComponent<Button>().interactable = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tC_Game1_NC_BJ.obj_Close.GetComponent<Button>().interactable = true;
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tC_Game1_NC_BJ.TimeOut();
    }
    public void Skip()
    {
        // Completes at Vector3.zero, then clears isTriggerTask so the task no longer counts as in
        // play.
        CompleteTask(Vector3.zero);
        isTriggerTask = false;
    }
}
