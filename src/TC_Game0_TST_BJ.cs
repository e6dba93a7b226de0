/*
 * Runs a five-diver mini-game. Two trigger buttons each pop up a bubble panel and close the other
 * one, and each bubble's buttons send a diver from the high or the low platform. A dive plays a
 * timed board, air and water sequence and then adds that platform's fixed score, which is shown on
 * five digit images. After five dives, a total of exactly 44805 completes the linked task. Any
 * other total opens a fail window and then a retry window, whose GameAgain resets everything.
 * Bubbles close by themselves after five seconds, and an ad-gated skip or an already-completed
 * achievement shows the winning score directly.
 */
using UnityEngine;
using QFramework;
using UnityEngine.UI;
using DG.Tweening;
using HM;

/// <summary>
/// 游泳池 跳台玩法
/// </summary>
public class TC_Game0_TST_BJ : BaseGamePanel
{
    [Space(20)]
    //跳台排序的button
    public Button[] tiaotaichufa;
    //显示的泡泡
    public Transform[] paopao;
    //点击泡泡button_high
    [Header("高低五个泡泡button")]
    public Button[] paopaoBtn_high;
    public Button[] paopaoBtn_low;
    [Header("待定状态")]
    public GameObject[] daiding;
    [Header("高低跳台状态")]
    public GameObject[] tiaotai_high, tiaotai_low;
    [Header("高低空中状态")]
    public GameObject[] kongzhong_high, kongzhong_low;
    [Header("高低入水状态")]
    public GameObject[] rushui_high, rushui_low;
    [Header("跳完状态")]
    public GameObject[] tiaowan;

    //高低起跳的初始位置
    Vector3[] kongzhong_high_Pos = new Vector3[5];
    /// <summary>
    /// Together with the high array, holds each airborne sprite's local position from Start;
    /// GameAgain restores them because every dive moves one with DOMove.
    /// </summary>
    Vector3[] kongzhong_low_Pos = new Vector3[5];
    //top--bottom     8550  8480  8800  8910  10030          totalScore=44805
    //        bottom  8100  8400  8835  7650  8550
    int[] socre_high = new int[5] { 8550, 8480, 8800, 8910, 10030 };
    /// <summary>
    /// At each index the two scores differ, so 44805 is the single highest total and needs the
    /// higher pick for every diver; for example, index 2 must dive low because 8835 &gt; 8800.
    /// </summary>
    int[] socre_low = new int[5] { 8100, 8400, 8835, 7650, 8550 };
    /// <summary>
    /// Running total of landed dives, reset to 0 in GameAgain.
    /// </summary>
    int nowScore = 0;
    //上下两个泡泡是否打开
    bool[] isInOpen = new bool[2];
    public AT_IssueTask_LYBB_BJ aT_IssueTask_LYBB_BJ;
    /// <summary>
    /// Seconds the bubble has stayed fully open; Update closes it at 5, and every manual close
    /// resets the timer.
    /// </summary>
    float time1;
    float time2;
    [Header("分数图片")]
    public Image[] scoreImage;
    public Sprite[] scoreSprites;
    [Header("跳过")]
    public Button skipButton;
    /// <summary>
    /// clickCount counts landings at 1.3 s, and clickCountForCutTime counts dive starts at 0 s;
    /// both are reset in GameAgain.
    /// </summary>
    private int clickCount = 0;
    private int clickCountForCutTime = 0;
    /// <summary>
    /// Set only by SkipGame; while true, dive callbacks neither count nor score.
    /// </summary>
    bool isSkip=false;
    void Start()
    {
        OnClickTiaoTai();
        // Runs before any dive has moved the airborne sprites, so the stored positions are the
        // starting ones; both arrays need at least five entries.
        for (int i = 0; i < 5; i++)
        {
            kongzhong_high_Pos[i] = kongzhong_high[i].transform.localPosition;
            kongzhong_low_Pos[i] = kongzhong_low[i].transform.localPosition;
        }
    }

    public void InitTST()
    {
        // When entry 9 of the achievement-complete info is set, the finished state is shown and no
        // play is possible.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[9])
        {
            AchieveOver();
        }
    }
    void AchieveOver()
    {
        // The loop bound is daiding.Length, so tiaowan needs at least as many entries.
        for (int i = 0; i < daiding.Length; i++)
        {
            daiding[i].Hide();
            tiaowan[i].Show();
        }
        ShowScore(44805);
        for (int i = 0; i < tiaotaichufa.Length; i++)
        {
            tiaotaichufa[i].interactable = false;
        }
    }

    void Update()
    {
        // The timer advances only while the bubble's x scale equals 1, which happens after the
        // open tween has finished.
        if (paopao[0].localScale.x == 1)
        {
            time1 += Time.deltaTime;
        }
        // On timeout the bubble slides down 100 units and shrinks to zero, undoing the 100-unit
        // rise and scale-up from opening.
        if (time1 >= 5)
        {
            time1 = 0;
            isInOpen[0] = false;
            paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
            paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        }
        if (paopao[1].localScale.x == 1)
        {
            time2 += Time.deltaTime;
        }
        if (time2 >= 5)
        {
            time2 = 0;
            isInOpen[1] = false;
            paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
            paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        }
    }

    void OnClickTiaoTai()
    {
        // Each trigger toggles its own bubble and always closes the other one, so at most one
        // bubble is open at a time.
        tiaotaichufa[0].onClick.AddListener(() =>
        {
            if (isInOpen[0] == false)
            {
                isInOpen[0] = true;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, 100f, 0), 0.16f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.one, 0.16f).SetEase(Ease.Linear);
            }
            else
            {
                //上面打开的时候点击会关闭 上面关闭计时
                time1 = 0;
                isInOpen[0] = false;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }
            // Closing the other bubble also zeroes its timer, so the next time it opens it gets a
            // full five seconds.
            if (isInOpen[1] == true)
            {
                time2 = 0;
                isInOpen[1] = false;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }
        });
        tiaotaichufa[1].onClick.AddListener(() =>
        {
            if (isInOpen[1] == false)
            {
                isInOpen[1] = true;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, 100f, 0), 0.16f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.one, 0.16f).SetEase(Ease.Linear);
            }
            else
            {
                //下面打开的时候点击会关闭 下面关闭计时
                time2 = 0;
                isInOpen[1] = false;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }
            if (isInOpen[0] == true)
            {
                time1 = 0;
                isInOpen[0] = false;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }
        });
    }

    /// <summary>
    /// 点击高处台子的跳台
    /// </summary>
    /// <param name="index"></param>
    public void Z_OnClickPaoPaoHigh(int index)
    {
        // Both buttons for this diver are disabled, so each diver dives once and from only one
        // platform.
        paopaoBtn_high[index].interactable = false;
        paopaoBtn_low[index].interactable = false;
        //关掉上面
        isInOpen[0] = false;
        paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
        paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);

        // The sequence has four steps: counting at 0 s, leaving the board at 0.5 s with a 0.5 s
        // flight to the water point, entering the water at 1.0 s, and finishing and scoring at 1.3
        // s.
        Sequence sq = DOTween.Sequence();
        daiding[index].Hide();
        tiaotai_high[index].Show();
        sq.InsertCallback(0f, () =>
        {
            ///bj 泡泡跳台发生了，就标志成功了 
            ///为此要非常小心，跳台状态在结束游戏的时候就不触发了
            if (isSkip == false)
            {
                clickCountForCutTime++;
                // The fifth dive start, not the fifth landing, calls BaseIDSetTimeState with true.
                if (clickCountForCutTime == 5)
                    MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(aT_IssueTask_LYBB_BJ.achievementID, true);
            }
        });
        sq.InsertCallback(0.5f, () =>
        {
            tiaotai_high[index].Hide();
            kongzhong_high[index].Show();
            kongzhong_high[index].transform.DOMove(rushui_high[index].transform.position, 0.5f).SetEase(Ease.Linear);
        });
        sq.InsertCallback(1.0f, () =>
        {
            kongzhong_high[index].Hide();
            rushui_high[index].Show();
        });
        sq.InsertCallback(1.3f, () =>
        {
            rushui_high[index].Hide();
            tiaowan[index].Show();
            if (isSkip == false)
            {
                // Adds this diver's high-platform score; the low dive adds from socre_low instead.
                nowScore += socre_high[index];
                ShowScore(nowScore);
                clickCount++;
                // After the fifth landing the total decides success; e.g.
                // 8550+8480+8835+8910+10030=44805 (third dive low).
                if (clickCount == 5)
                {
                    if (nowScore == 44805)
                    {
                        // Both outcomes hide the skip button and clear isTriggerTask, so
                        // OpenGameWindow will not show the button again.
                        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
                        aT_IssueTask_LYBB_BJ.isTriggerTask = false;
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                        {
                            // The task completes only when the success window invokes this
                            // callback.
                            aT_IssueTask_LYBB_BJ.CompleteTask(Vector3.zero);
                        }, aT_IssueTask_LYBB_BJ.achievementID);
                    }
                    else
                    {
                        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
                        aT_IssueTask_LYBB_BJ.isTriggerTask = false;
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                        {
                            // The fail window chains into the retry window, which calls GameAgain
                            // on retry and GameClose on close.
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc()
                            .OpenWindow(GameAgain, GameClose, 715, aT_IssueTask_LYBB_BJ.achievementID);
                        }, 716, aT_IssueTask_LYBB_BJ.achievementID);
                    }
                }
            }
        });
    }
    /// <summary>
    /// 点击低处台子的跳台
    /// </summary>
    /// <param name="index"></param>
    public void Z_OnClickPaoPaoLow(int index)
    {
        // Mirrors the high dive using the low arrays, a 0.4 s flight instead of 0.5 s, and
        // socre_low.
        paopaoBtn_high[index].interactable = false;
        paopaoBtn_low[index].interactable = false;
        //关掉下面
        isInOpen[1] = false;
        paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
        paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        Sequence sq = DOTween.Sequence();
        daiding[index].Hide();
        tiaotai_low[index].Show();
        sq.InsertCallback(0f, () =>
        {
            if (isSkip == false && isSkip == false)
            {
                clickCountForCutTime++;
                if (clickCountForCutTime == 5)
                    MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(aT_IssueTask_LYBB_BJ.achievementID, true);
            }
        });
        sq.InsertCallback(0.5f, () =>
        {
            tiaotai_low[index].Hide();
            kongzhong_low[index].Show();
            kongzhong_low[index].transform.DOMove(rushui_low[index].transform.position, 0.4f).SetEase(Ease.Linear);
        });
        sq.InsertCallback(1.0f, () =>
        {
            kongzhong_low[index].Hide();
            rushui_low[index].Show();
        });

        sq.InsertCallback(1.3f, () =>
        {
            rushui_low[index].Hide();
            tiaowan[index].Show();
            if (isSkip == false)
            {
                nowScore += socre_low[index];
                ShowScore(nowScore);
                clickCount++;
                if (clickCount == 5)
                {
                    if (nowScore == 44805)
                    {
                        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
                        aT_IssueTask_LYBB_BJ.isTriggerTask = false;
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                        {
                            aT_IssueTask_LYBB_BJ.CompleteTask(Vector3.zero);
                        }, aT_IssueTask_LYBB_BJ.achievementID);
                    }
                    else
                    {
                        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
                        aT_IssueTask_LYBB_BJ.isTriggerTask = false;
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                        {
                            ///游戏再来一次 看广告 跳过 关掉
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameClose, 715, aT_IssueTask_LYBB_BJ.achievementID);
                        }, 716, aT_IssueTask_LYBB_BJ.achievementID);
                    }
                }
            }
        });

    }

    void ShowScore(int score)
    {
        // Splits the score into five decimal digits, ten-thousands first; for example, 44805 gives
        // 4,4,8,0,5 and 8550 gives 0,8,5,5,0.
        if (score < 10000)
        {
            int a = 0;
            int b = score / 1000 % 10;
            int c = score / 100 % 10;
            int d = score / 10 % 10;
            int e = score % 10;
            scoreImage[0].sprite = scoreSprites[a];
            scoreImage[1].sprite = scoreSprites[b];
            scoreImage[2].sprite = scoreSprites[c];
            scoreImage[3].sprite = scoreSprites[d];
            scoreImage[4].sprite = scoreSprites[e];
        }
        else
        {
            int a = score / 10000;
            int b = score / 1000 % 10;
            int c = score / 100 % 10;
            int d = score / 10 % 10;
            int e = score % 10;
            scoreImage[0].sprite = scoreSprites[a];
            scoreImage[1].sprite = scoreSprites[b];
            scoreImage[2].sprite = scoreSprites[c];
            scoreImage[3].sprite = scoreSprites[d];
            scoreImage[4].sprite = scoreSprites[e];
        }
        // Each digit image takes its new sprite's native size.
        for (int i = 0; i < scoreImage.Length; i++)
        {
            scoreImage[i].SetNativeSize();
        }
    }
    /// <summary>
    /// Restores the pre-play state: skip button and isTriggerTask on, counters and score zeroed,
    /// every diver waiting with both buttons enabled, all digits set to sprite 0, and airborne
    /// sprites back at their start positions.
    /// </summary>
    void GameAgain()
    {
        skipButton.gameObject.Show();
        aT_IssueTask_LYBB_BJ.isTriggerTask = true;
        clickCount = 0;
        clickCountForCutTime = 0;
        for (int i = 0; i < daiding.Length; i++)
        {
            daiding[i].Show();
            tiaowan[i].Hide();
            paopaoBtn_high[i].interactable = true;
            paopaoBtn_low[i].interactable = true;
        }
        scoreImage[0].sprite = scoreSprites[0];
        scoreImage[1].sprite = scoreSprites[0];
        scoreImage[2].sprite = scoreSprites[0];
        scoreImage[3].sprite = scoreSprites[0];
        scoreImage[4].sprite = scoreSprites[0];
        nowScore = 0;
        for (int i = 0; i < 5; i++)
        {
            // Needed because each dive's DOMove left its airborne sprite at the water point.
            kongzhong_high[i].transform.localPosition = kongzhong_high_Pos[i];
            kongzhong_low[i].transform.localPosition = kongzhong_low_Pos[i];
        }
    }
    void GameClose()
    {
        // Declining the retry fails the task manually.
        aT_IssueTask_LYBB_BJ.TaskManualFail();
    }
    /// <summary>
    /// 游戏面板打开，时间到，任务失败了
    /// </summary>
    public void TimeOut()
    {
        // Disables every dive button so no new dive can start; dives already in their sequence
        // still run their callbacks.
        for (int i = 0; i < paopaoBtn_high.Length; i++)
        {
            if (paopaoBtn_high[i].interactable == true)
                paopaoBtn_high[i].interactable = false;
            if (paopaoBtn_low[i].interactable == true)
                paopaoBtn_low[i].interactable = false;
        }
        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
    }
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // Shows the skip button through a 0.35 s HCUtils.TimeTween callback, and only while the
        // task is still in play.
        if (aT_IssueTask_LYBB_BJ.isTriggerTask)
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
    void SeeAd()
    { MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_LYBB_BJ.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID)); }

    /// <summary>
    /// Only a successful ad result skips the game; a failure just logs.
    /// </summary>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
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
        // isSkip is set first so that dives still in their sequence add no score and open neither
        // the success nor the fail window.
        isSkip = true;
        if (skipButton.gameObject.activeSelf) skipButton.gameObject.Hide();
        for (int i = 0; i < tiaotaichufa.Length; i++)
        {
            tiaotaichufa[i].interactable = false;
        }
        // Displays the winning score and completes the task through the task's Skip, without
        // opening the success window.
        ShowScore(44805);
        aT_IssueTask_LYBB_BJ.Skip();
    }
}
