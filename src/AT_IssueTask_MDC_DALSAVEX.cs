/*
 * Couples the task to the TC_Game0_GJT_DALSAVEX panel. A successful trigger starts that puzzle and
 * raises isTrrggerTask, which the panel checks before showing its skip button. Timeout and
 * completion lower the flag. Completion also disables the panel's close button until TaskGot
 * enables it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_MDC_DALSAVEX : AT_IssueTask
{
    [Space(20)]
    public TC_Game0_GJT_DALSAVEX tC_Game0_GJT_DALSAVEX;
    [HideInInspector]
    public bool isTrrggerTask;
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {

            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {

                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
                chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr,"", () => { isChatAni = false; }, true, ChatOffset.mid);

                InitATItem();
                // The puzzle is started only after CollectBox accepts the trigger, so its buttons
                // stay disabled otherwise.
                tC_Game0_GJT_DALSAVEX.StartGame();
                isTrrggerTask = true;
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(this.triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        isTrrggerTask = false;
        // Hides a skip button left open from the puzzle, so it is no longer shown once time is up.
        if (tC_Game0_GJT_DALSAVEX.skipButton.gameObject.activeSelf)
        {
            tC_Game0_GJT_DALSAVEX.skipButton.gameObject.Hide();
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        tC_Game0_GJT_DALSAVEX.obj_Close.GetComponent<Button>().interactable =false ;
        isTrrggerTask = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tC_Game0_GJT_DALSAVEX.obj_Close.GetComponent<Button>().interactable = true;
    }
}
