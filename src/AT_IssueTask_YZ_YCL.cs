/*
 * Runs a task whose single item opens a mini-game panel. InitTask resets the scene: it shows
 * photo, hides tcPhoto and sets the sprites. It also hides each canvasYes image while showing its
 * canvasNo partner, and hides the trigger element until TriggerShow reveals it during a shake of
 * bg. Item clicks open the panel's box until isTCOver is set, then call Z_ClickBox instead. The
 * panel's close button is hidden on completion and shown once TaskGot collects the item.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_YZ_YCL : AT_IssueTask
{
    [Space(20)]
    public TC_Game2_YZ_YCL tC_Game2_YZ_YCL;
    public GameObject photo;
    public Transform bg;
    public GameObject tcPhoto;
    public Image[] canvasYes;
    public Image[] canvasNo;
    public Sprite boxSpr;
    public Sprite personSpr;
    private bool isInitAtItem;
    public bool isTCOver;

    public void TriggerShow()
    {
        HCUtils.Hide(triggerEle.gameObject);
        // Shakes for 2 seconds with strength 20, vibrato 10 and randomness 90. The hide and show
        // run in the same call, so the trigger is visible and clickable as soon as the shake
        // starts.
        bg.DOShakePosition(2, 20, 10, 90);
        HCUtils.Show(triggerEle.gameObject);
        triggerEle.ElementContent.SetBoxState(true);
    }

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(photo);
        HCUtils.Hide(tcPhoto);
        triggerEle.ElementContent.SprteR.sprite = personSpr;
        HCUtils.Hide(triggerEle.gameObject);
        ATelements[0].ElementContent.SprteR.sprite = boxSpr;
        // canvasNo is indexed with canvasYes's indices, so it needs at least as many entries.
        for (int i = 0; i < canvasYes.Length; i++)
        {
            HCUtils.Hide(canvasYes[i].gameObject);
            HCUtils.Show(canvasNo[i].gameObject);
        }
    }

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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;

                }, isChatFollowTarget: true, chatOffset: ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (!isTCOver)
        {
            tC_Game2_YZ_YCL.OpenBox();
            return;
        }
        // Only this branch disables the item's box, so before isTCOver every click reopens the
        // panel box.
        tC_Game2_YZ_YCL.Z_ClickBox();
        ATelements[0].ElementContent.SetBoxState(false);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        LevelSceneMananger.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true, "下次再来帮我把！");
        HCUtils.Hide(tC_Game2_YZ_YCL.obj_Close);
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // On failure isTaskGet stays false and the finish element stays as it is.
        if (!LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }
        Debug.Log("收集成功！");
        HCUtils.Show(tC_Game2_YZ_YCL.obj_Close);
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
    }
}
