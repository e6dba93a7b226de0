/*
 * Game panel for the task in aT_IssueTask_TBE_HYS that offers a skip paid for by watching an ad.
 * When the panel opens while that task is triggered, the skip button appears after 0.35 seconds.
 * Clicking it plays an ad keyed to the task's absolute achievement ID. Only a successful ad hides
 * the button and calls Skip on the task, and closing the panel also hides the button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_TBE_HYS : BaseGamePanel
{
    public Button skipButton;
    public AT_IssueTask_TBE_HYS aT_IssueTask_TBE_HYS;

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_TBE_HYS.isTrigger)
        {
            HCUtils.TimeTween(0.35f, null, () =>
            {
                HCUtils.Show(skipButton.gameObject);
            });
        }
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_TBE_HYS.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID ,true));
    }

    void SeeAdCallBack(bool f)
    {
        // On failure only a log line is written and the button stays visible.
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        aT_IssueTask_TBE_HYS.Skip();
    }
}
