/*
 * Runs a timing task in which clicking each of elements 0 to 4 lights it for its own duration.
 * Clicking element 5 checks that all five are lit at the same moment. On trigger the chat opens
 * with a 15-character line limit and the paopao bubble grows in. Success removes all click
 * actions, shrinks paopao and completes; a miss opens a fail window chained to a retry-or-quit
 * window.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_KSTT_HYS : AT_IssueTask
{
    [Space(20)]
    public GameObject[] lightIma;
    public GameObject[] unLightIma;
    public Transform paopao;
    /// <summary>
    /// Holds one flag per lit element and is recreated on every InitTask, so no light carries over.
    /// </summary>
    bool[] isYes;
    /// <summary>
    /// Seconds each element stays lit, by index. Element 4 stays lit 3 s but elements 1 and 3 only
    /// 1 s, so those two must be clicked last.
    /// </summary>
    float[] delayTime = new float[] { 2, 1, 2, 1, 3 };

    public override void InitTask()
    {
        base.InitTask();
        isYes = new bool[5];
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.oneLineMaxStrCount = 15;
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();

                paopao.DOLocalMoveY(0.754f, 0.2f);
                paopao.DOScale(Vector3.one * 0.6f, 0.2f);
            }
            else FailToCLick();
        }
        else chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Element 5 is the check button, not a timed light.
        if (clickItemIndex == 5)
        {
            IsGameOver();
            return;
        }

        int temp = clickItemIndex;
        // The first callback lights the element and disables its collider so it cannot be
        // restarted while lit; the second turns it off and re-enables the collider.
        HCUtils.TimeTween(delayTime[temp], () =>
        {
            HCUtils.Show(lightIma[temp]);
            ATelements[temp].ElementContent.SetBoxState(false);
            isYes[temp] = true;
        }, () =>
        {
            HCUtils.Hide(lightIma[temp]);
            ATelements[temp].ElementContent.SetBoxState(true);
            isYes[temp] = false;
        });
    }

    void IsGameOver()
    {
        // A single unlit element fails the whole check.
        for (int i = 0; i < isYes.Length; i++)
        {
            if (!isYes[i])
            {
                // The fail window's callback opens the again window, with GameAgain and GameFail
                // as its two choices.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameFail,
                    CFGMananger.Instance.GetDynamicText(1110).Item1 , achievementID);
                }, 
                CFGMananger.Instance.GetDynamicText(1111).Item1, achievementID);
                return;
            }
        }

        // Removing every click action stops the lights and the check from running again after
        // success.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.RmL_AllAction();
        }
        paopao.DOLocalMoveY(0, 0.2f);
        paopao.DOScale(Vector3.zero, 0.2f);
        CompleteTask(Vector3.zero);
    }

    void GameAgain()
    {

    }

    void GameFail()
    {
        // paopao shrinks back before the task is failed.
        paopao.DOLocalMoveY(0, 0.2f);
        paopao.DOScale(Vector3.zero, 0.2f);
        TaskManualFail();
    }
}
