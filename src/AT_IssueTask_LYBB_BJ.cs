/*
 * Links the task to a mini-game panel: the extra element opens game panel 0, and accepting the
 * task enables the game's two tiaotaichufa buttons, sets isTriggerTask and shows the game's skip
 * button. The game's close button is enabled when the task is got and disabled on completion, and
 * a timeout is passed on to the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_LYBB_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_lybb;
    public TC_Game0_TST_BJ tC_Game0_TST_BJ;

    [HideInInspector]
    public bool isTriggerTask;

    private void Start()
    {
        elementContent_lybb.AddL_ClickAction(()=> { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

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
                tC_Game0_TST_BJ.tiaotaichufa[0].interactable = true;
                tC_Game0_TST_BJ.tiaotaichufa[1].interactable = true;
                // Nothing in this class reads this flag; it is set here and cleared by Skip.
                isTriggerTask = true;
                HCUtils.Show(tC_Game0_TST_BJ.skipButton.gameObject);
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

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // The close button stays disabled after completion until TaskGot turns it back on.
        tC_Game0_TST_BJ.obj_Close.GetComponent<Button>().interactable = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tC_Game0_TST_BJ.obj_Close.GetComponent<Button>().interactable = true;
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tC_Game0_TST_BJ.TimeOut();
    }

    /// <summary>
    /// Completes through the normal CompleteTask path, so the close button is disabled as well, and
    /// then clears isTriggerTask.
    /// </summary>
    public void Skip()
    {
        CompleteTask(Vector3.zero);
        isTriggerTask = false;
    }
}
