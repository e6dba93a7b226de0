/*
 * Runs a task whose items are answered through per-item dialogs rather than plain clicks. The
 * first accepted trigger click starts the task, shows the trigger chat, initialises the items and
 * opens every item's dialog; later trigger clicks only re-show the chat. Outcomes go through two
 * public methods. Z_ClickYesPaoPao collects the item through the base click handling and closes
 * its dialog. Z_FalsePaoPao opens the fail window, closes every dialog and disables every box.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_JDHCB_SH : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {

                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);

                chatModel.ShowChat(
                    triggerEle.ChatPos.position,
                    triggerChatStr,
                    GetChatStr(), () =>
                    {
                        isChatAni = false;
                    }, true, chatOffset);

                InitATItem();

                ShowDialog();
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

    public override void CloseTask()
    {
        base.CloseTask();
        CloseDialog();
    }

    private void ShowDialog()
    {
        // Every entry in ATelements must be an AT_TaskItem_JDHCB_SH, or the cast inside throws.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_JDHCB_SH)ATelements[i]).ShowTaskDialog();
        }
    }

    private void CloseDialog()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_JDHCB_SH)ATelements[i]).CloseTaskDialog();
        }
    }

    /// <summary>
    /// Left empty so a direct click on an item collects nothing; collection only goes through
    /// Z_ClickYesPaoPao.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {

    }

    public void Z_ClickYesPaoPao(int index)
    {
        base.ClickAchieveItem(index);

        ((AT_TaskItem_JDHCB_SH)ATelements[index]).CloseTaskDialog();
    }

    public void Z_FalsePaoPao()
    {
        LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            TaskManualFail();
        }, "", achievementID);
        CloseDialog();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
