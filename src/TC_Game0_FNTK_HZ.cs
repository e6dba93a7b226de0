/*
 * Runs a timed line-cutting mini-game. Z_ClickBox slides the cover away, enables the eight line
 * images and starts the 180-second clock. Each ClickLines call locks input, animates the scissors
 * to the line, swaps in the cut sprite, checks the cut against a fixed order and then reopens the
 * uncut lines. A wrong cut or the clock reaching zero opens a fail popup that chains to a
 * retry-or-give-up popup wired to GameAgain and GameFail. Eight correct cuts, or a watched ad
 * through the skip button, open the success popup, which completes the issuing task and closes the
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game0_FNTK_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_FBTK_HZ aT_IssueTask_FBTK_HZ;

    public Image[] lineImgs;

    /// <summary>
    /// Filled in Start from lineImgs so GameAgain can restore the uncut look; lineImgs needs at
    /// least eight entries.
    /// </summary>
    Sprite[] intactLineSprites = new Sprite[8];//完整线条

    public Sprite[] breakLineSprites;//截取线条

    public Transform coverBox;//盒子

    int[] clickIndex = new int[] { 0, 5, 6, 1, 3, 7, 2, 4 };//正确的点击顺序
    /// <summary>
    /// Starts at -1 so the first cut raises it to 0 and is compared with clickIndex[0].
    /// </summary>
    int clickCount = -1;//点击计数

    /// <summary>
    /// Every line cut since the last reset, right or wrong; the end-of-animation callback keeps
    /// these lines unclickable.
    /// </summary>
    public List<int> alreadyClick = new List<int>();//点击后的图片

    [Header("跳过")]
    public Button skipButton;

    [Header("剪刀")]
    public Transform scissor;
    public Transform scissor_one;

    public Transform startPos;

    /// <summary>
    /// Gates the countdown in Update. The cover opening and GameAgain set it; a wrong cut, success,
    /// time-out and skip clear it.
    /// </summary>
    bool isCanStart;

    Sequence sequence;

    [Space(20)]
    public Text timeText;//时间文本

    /// <summary>
    /// Seconds left; 180 shows as 03:00, the text GameAgain restores.
    /// </summary>
    int Countdown = 180;

    int minute;
    int second;
    float ctime = 0;

    public void Z_ClickBox()
    {
        // Lines become clickable only after the cover has finished its 0.5 s move.
        coverBox.DOLocalMoveY(445, 0.5f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                for (int i = 0; i < lineImgs.Length; i++)
                {
                    lineImgs[i].raycastTarget = true;
                }

                isCanStart = true;
            });
    }

    public void ClickLines(int index)
    {
        // The sequence runs as follows. From 0 to 0.2 s the scissors move to the line, and from
        // 0.2 to 0.6 s the blade rotates to 20 degrees and back. At 0.3 s the cut is applied and
        // judged. From 0.4 to 0.6 s the scissors return, and at 0.6 s the uncut lines reopen.
        sequence = DOTween.Sequence();

        // Every line is disabled first, so no second cut can start while this sequence plays.
        for (int i = 0; i < lineImgs.Length; i++)
        {
            if (lineImgs[i].raycastTarget)
            {
                lineImgs[i].raycastTarget = false;
            }
        }

        // Recorded before the animation so the 0.6 s callback leaves this line disabled.
        alreadyClick.Add(index);

        sequence.Insert(0, scissor.DOMove(lineImgs[index].transform.position, 0.2f))
            .Insert(0.2f, scissor_one.DOLocalRotate(new Vector3(0, 0, 20), 0.2f).SetLoops(2, LoopType.Yoyo))
            .InsertCallback(0.3f, () =>
            {
                lineImgs[index].sprite = breakLineSprites[index];//这里会剪到线，改变图片
                clickCount++;

                // A mismatch stops the clock, hides the skip button and opens the fail popup. That
                // return leaves only this callback; the 0.6 s callback still runs and reopens the
                // uncut lines.
                if (clickIndex[clickCount] != index)
                {
                    //播放剪线错误的动画(不能继续点击，严格按照顺序进行点击)
                    //弹窗（挑战失败，是否继续挑战）

                    isCanStart = false;

                    if(skipButton.gameObject.activeSelf)
                    {
                        HCUtils.Hide(skipButton.gameObject);
                    }
                    //弹窗

                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc()
                        .OpenWindow(GameAgain, GameFail, 1814, aT_IssueTask_FBTK_HZ.achievementID);
                    }, 1815, aT_IssueTask_FBTK_HZ.achievementID);
                    return;
                }

                // Reached only when every cut so far matched, so 7 means all eight lines were cut
                // in order.
                if (clickCount == 7)
                {
                    //任务完成
                    isCanStart = false;

                    if (skipButton.gameObject.activeSelf)
                    {
                        HCUtils.Hide(skipButton.gameObject);
                    }

                    //弹窗
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                    {
                        aT_IssueTask_FBTK_HZ.CompleteTask();
                        CloseWindow();
                    }, aT_IssueTask_FBTK_HZ.achievementID);
                }
            })
            .Insert(0.4f, scissor.DOMove(startPos.position, 0.2f))
            .InsertCallback(0.6f, () =>
            {
                for (int i = 0; i < lineImgs.Length; i++)
                {
                    if (!alreadyClick.Contains(i))
                    {
                        lineImgs[i].raycastTarget = true;

                    }
                }
            });
    }

    /// <summary>
    /// Restores every sprite and click target, clears the cut list and counter, and resets the
    /// clock to 03:00 in black before restarting it.
    /// </summary>
    private void GameAgain()
    {
        //恢复显示跳过按钮
        HCUtils.Show(skipButton.gameObject);

        //重置所有
        for (int i = 0; i < lineImgs.Length; i++)
        {
            lineImgs[i].sprite = intactLineSprites[i];

            if (!lineImgs[i].raycastTarget)
            {
                lineImgs[i].raycastTarget = true;
            }
        }

        alreadyClick.Clear();

        clickCount = -1;

        Countdown = 180;
        timeText.color = Color.black;
        timeText.text = "03:00";

        isCanStart = true;
    }

    /// <summary>
    /// Disables all lines, closes the panel and reports a manual failure to the issuing task.
    /// </summary>
    private void GameFail()
    {
        //禁用所有
        for (int i = 0; i < lineImgs.Length; i++)
        {
            if (lineImgs[i].raycastTarget)
            {
                lineImgs[i].raycastTarget = false;
            }
        }
        CloseWindow();
        aT_IssueTask_FBTK_HZ.TaskManualFail();
    }

    private void Start()
    {
        for (int i = 0; i < intactLineSprites.Length; i++)
        {
            intactLineSprites[i] = lineImgs[i].sprite;
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // The skip button appears 0.352 s after the base open.
        HCUtils.TimeTween(0.352f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }

    /// <summary>
    /// Splits the remaining seconds: 125 becomes minute 2 and second 5, shown as 02:05.
    /// </summary>
    void DownTime()
    {
        Countdown--;
        minute = Countdown / 60;
        second = Countdown - 60 * minute;
    }

    private void Update()
    {
        if (!isCanStart) return;

        ctime += Time.deltaTime;

        // One tick per accumulated second; ctime is zeroed rather than reduced by 1, so any extra
        // fraction is dropped.
        if (Countdown > 0 && ctime >= 1)
        {
            DownTime();
            string text = minute.ToString("D2") + ":" + second.ToString("D2");
            timeText.text = text.ToString();
            ctime = 0;

            // Turns red at 10 seconds left and stays red until GameAgain sets it back to black.
            if (Countdown == 10)
            {
                timeText.color = Color.red;
            }

            // At zero the clock stops and the same fail-then-retry popup chain as a wrong cut
            // opens, with a different first-popup ID.
            if (Countdown == 0)
            {
                isCanStart = false;

                //显示时间到
                //弹窗
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                  {
                      MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc()
                      .OpenWindow(GameAgain, GameFail, 1814, aT_IssueTask_FBTK_HZ.achievementID);
                  }, 1816, aT_IssueTask_FBTK_HZ.achievementID);
                //该任务失败
            }
        }
    }

    void SeeAd()
    {
        // The ad ID is built from the task's achievementID and the current levelID; SeeAdCallBack
        // receives the result.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,HCUtils.ConvertToAbsoluteID(aT_IssueTask_FBTK_HZ.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    //================== 广告回调处理函数 ==================
    /// <summary>
    /// 【看完广告回调】
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        // Only a watched ad skips the game; a false result just logs and leaves the game running.
        if (f)//成功观看(跳过游戏)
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

    /// <summary>
    /// 跳过当前游戏
    /// </summary>
    private void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

        // Only lines still enabled for clicking get the cut sprite; lines already cut keep theirs.
        for (int i = 0; i < lineImgs.Length; i++)
        {
            if (lineImgs[i].raycastTarget)
            {
                lineImgs[i].raycastTarget = false;
                lineImgs[i].sprite = breakLineSprites[i];
            }
        }

        isCanStart = false;

        //弹窗
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_FBTK_HZ.CompleteTask();
        }, aT_IssueTask_FBTK_HZ.achievementID);
    }
}
