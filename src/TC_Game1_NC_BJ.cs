/*
 * Runs the bubble mini-game. Start wires each bubble's tap with the bubble locked, and OpenPaoPao
 * unlocks them once the task is taken. Each tap shrinks and locks one bubble; when the count
 * reaches the array length, the game hides skip, clears the task's trigger flag and completes the
 * task from the success window's callback. A successful skip ad sets isSkip, locks everything
 * through TimeOut and hands off to the task's Skip. OpenGameWindow offers skip only while the task
 * is triggered.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 潜水 泡泡玩法: once the task is taken the bubbles can be tapped; popping every bubble wins.
/// </summary>
public class TC_Game1_NC_BJ : BaseGamePanel
{
    [Space(20)]
    [Header("泡泡")]
    public Button[] paopao;
    public AT_IssueTask_ZLYYY_BJ aT_IssueTask_ZLYYY_BJ;
    [Header("跳过")]
    public Button skipButton;
    /// <summary>
    /// Bubbles popped so far; the game is won when this equals paopao.Length, e.g. on the 8th tap
    /// with 8 bubbles.
    /// </summary>
    int clickCount = 0;
    /// <summary>
    /// Set once the skip ad succeeds; after that, taps are ignored.
    /// </summary>
    bool isSkip = false;

    void Start()
    {
        for (int i = 0; i < paopao.Length; i++)
        {
            // Copied on each iteration so each listener captures its own index instead of the
            // shared loop variable.
            int index = i;
            paopao[i].interactable = false;
            paopao[i].onClick.AddListener(() => { Z_OnClickPaoPao(index); });
        }
    }

    public void InitNC()
    {
        // Index 12 is this task's slot in the achievement list; a finished task shows no bubbles.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[12])
        {
            for (int i = 0; i < paopao.Length; i++)
            {
                paopao[i].gameObject.Hide();
            }
        }
    }

    /// <summary>
    /// The task is taken: the bubbles can be tapped.
    /// </summary>
    public void OpenPaoPao()
    {
        for (int i = 0; i < paopao.Length; i++)
        {
            paopao[i].interactable = true;
        }
    }

    public void Z_OnClickPaoPao(int index)
    {
        if (isSkip) return;
        // Locked first, so the same bubble's button can't count it twice.
        paopao[index].interactable = false;
        paopao[index].transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        clickCount++;
        // Equality rather than >=, so the win path runs once, on the tap that pops the last
        // bubble.
        if (clickCount == paopao.Length)
        {
            if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
            // Cleared before the success window; OpenGameWindow checks this flag, so reopening the
            // panel does not bring the skip button back.
            aT_IssueTask_ZLYYY_BJ.isTriggerTask = false;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                aT_IssueTask_ZLYYY_BJ.CompleteTask(Vector3.zero);
            }, aT_IssueTask_ZLYYY_BJ.achievementID);
        }
    }

    /// <summary>
    /// 游戏面板打开，时间到，任务失败了
    /// </summary>
    public void TimeOut()
    {
        for (int i = 0; i < paopao.Length; i++)
        {
            paopao[i].interactable = false;
        }
        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // Skip is offered only while the task is running, and it appears 0.35 s after the panel
        // opens.
        if (aT_IssueTask_ZLYYY_BJ.isTriggerTask)
            HCUtils.TimeTween(0.35f, null, () =>
            {
                skipButton.gameObject.Show();
            });
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
    }

    public void OnClickSkipButton()
    {
        // The ad's result comes back as a bool to SeeAdCallBack.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_ZLYYY_BJ.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            // Set first so a later bubble tap is ignored; TimeOut then locks the bubbles before
            // the task is told to skip.
            isSkip = true;
            if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
            TimeOut();
            aT_IssueTask_ZLYYY_BJ.Skip();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
}
