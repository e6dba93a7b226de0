/*
 * Runs a five-round game in which the trigger element moves to a new spot each round and a dialog
 * names the element to click. count indexes both dialogs and pos and goes up each time a dialog is
 * shown, so in round n it equals n and the expected element is currentIndex[n - 1]. Every click
 * locks all elements. A correct click starts the next round, or on the fifth round hides the
 * panel's close button and completes the task; a wrong click leads to a retry prompt that restarts
 * from round one.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_SHCQ_SH : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;
    private string[] dialogs = {
        "我已经将这块6点钟方向的玻璃擦干净了，你帮我擦一下3点肿方向的那块玻璃吧。",
        "5点钟方向我也擦好了，你负责8点方向吧。",
        "7点方向擦好了，你擦2点方向吧。",
        "9点方向擦好了，你擦 12点方向吧。",
        "1点方向擦好了，你擦 11点方向吧。"
    };
    /// <summary>
    /// Expected element for each round, read as currentIndex[count - 1].
    /// </summary>
    private int[] currentIndex = { 0, 8, 4, 10, 11 };
    private int direction;
    private int roteY = 10;
    private int roteY2 = 190;
    private int count = 0;
    public BaseGamePanel tc;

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

                // Runs with count still 0, so the trigger element moves to pos[0] before the first
                // dialog raises count to 1.
                personMove();

                chatModel.ShowChat(
                    triggerEle.ChatPos.position,
                    dialogs[count++],
                    GetChatStr(), () =>
                    {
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
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }

    }

    private void personMove()
    {
        // Ends the current bubble before the element jumps to pos[count]; pos needs at least five
        // entries.
        chatModel.EndChat();
        triggerEle.transform.localPosition = pos[count].localPosition;
    }

    private void ShowDialog()
    {
        // Checked before count goes up: dialogs 1 to 3 appear on the right, dialogs 0 and 4 on the
        // left.
        if (count == 1 || count == 2 || count == 3)
        {
            chatOffset = ChatOffset.right;
        }
        else
        {
            chatOffset = ChatOffset.left;
        }
        chatModel.ShowChat(
            triggerEle.ChatPos.position,
            dialogs[count++],
            GetChatStr(), () =>
            {
                isChatAni = false;
            }, true, chatOffset);
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Reopens the boxes that ClickAchieveItem locked on the previous click.
            ATelements[i].ElementContent.SetBoxState(true);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        #region 视频打点
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        #endregion
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        IsGameOver(clickItemIndex);
    }

    private void IsGameOver(int index)
    {
        // For example, after the first dialog count is 1, so only element 0 passes; after the
        // fifth, count is 5 and element 11 completes the task.
        if (index == currentIndex[count - 1])
        {
            if (count < 5)
            {
                personMove();
                ShowDialog();
            }
            else
            {

                HCUtils.Hide(tc.obj_Close);
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
             {
                 LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", achievementID);
             }, "", achievementID);
        }
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        AchieveBox collectBox = LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this);
        if (!collectBox)
        {
            Debug.Log("收集失败！");
            return;
        }

        Debug.Log("收集成功！");
        // Undoes the hide done on completion.
        HCUtils.Show(tc.obj_Close);

        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
    }

    private void CloseGame()
    {
        TaskManualFail();
    }

    private void GameAgain()
    {
        // Resetting count to 0 makes personMove and ShowDialog replay round one.
        count = 0;
        personMove();
        ShowDialog();
    }
}
