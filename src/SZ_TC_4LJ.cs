/*
 * Runs a lane-dodging game. Two poles slide from x ±130 toward the centre at ±20 and back, each
 * leg a DOTween sequence whose duration comes from GetTime. The player jumps between lanes -1, 0
 * and 1. A pole reaching the centre ends the game in failure if the player is in lane 0, and a
 * returning pole fails the game if the player is on its side. GetTime counts legs, shortens them
 * over time and declares success at count 40. The panel runs a countdown, starts the poles, routes
 * the result to the success or fail windows, offers a retry, and lets an ad skip the game.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game_4LJ_PlayerAni_SY : MonoBehaviour
{
    public RectTransform player;
    /// <summary>
    /// Lane: -1 left, 0 middle, 1 right. It is set before the jump starts, so pole checks during
    /// the 0.35 s jump already see the target lane.
    /// </summary>
    private int playerPos;
    /// <summary>
    /// Blocks further moves until the current jump lands.
    /// </summary>
    private bool isAni;

    /// <summary>
    /// Enabled by StartGame and cleared whenever the game ends, so input only counts during play.
    /// </summary>
    public bool isCanCLick;
    Sequence sequence;
    /// <summary>
    /// 获取玩家当前位置
    /// </summary>
    /// <returns></returns>
    public int GetPlayerState()
    {
        return playerPos;
    }
    public void InitPlayer()
    {
        isCanCLick = false;
        player.anchoredPosition = Vector2.zero;
        player.transform.rotation = Quaternion.identity;
        playerPos = 0;
    }
    //左侧
    public void MoveLeft()
    {
        if (!isCanCLick)
        {
            return;
        }
        if (isAni)
        {
            return;
        }
        // Each press moves one lane: from the right, left goes back to the middle.
        if (playerPos == 1)
        {
            MoveMid();
            return;
        }
        if (playerPos == -1)
        {
            return;
        }
        isAni = true;
        if (sequence != null)
        {
            sequence.Kill();
        }
        playerPos = -1;
        ChangePlayerForward();
        sequence = DOTween.Sequence();
        // A single jump of height 15 to x -150 lasting 0.35 s.
        sequence.Append(player.DOJumpAnchorPos(new Vector2(-150, 0), 15, 1, 0.35f));
        sequence.OnComplete(() =>
        {
            // The player turns to 0 degrees by ChangePlayerForward while jumping and to 180
            // degrees on landing.
            player.transform.eulerAngles = new Vector3(0, 180, 0);
            isAni = false;
        });
    }
    // 右侧
    public void MoveRight()
    {
        if (!isCanCLick)
        {
            return;
        }
        if (isAni)
        {
            return;
        }
        if (playerPos == -1)
        {
            MoveMid();
            return;
        }
        if (playerPos == 1)
        {
            return;
        }
        isAni = true;
        if (sequence != null)
        {
            sequence.Kill();
        }
        playerPos = 1;
        ChangePlayerForward();
        sequence = DOTween.Sequence();
        sequence.Append(player.DOJumpAnchorPos(new Vector2(150, 0), 15, 1, 0.35f));
        sequence.OnComplete(() =>
        {
            player.transform.eulerAngles = new Vector3(0,0,0);
            isAni = false;
        });
    }
    //中间
    public void MoveMid()
    {
        if (!isCanCLick)
        {
            return;
        }
        if (isAni)
        {
            return;
        }
        if (playerPos == 0)
        {
            return;
        }
        isAni = true;
        if (sequence != null)
        {
            sequence.Kill();
        }
        sequence = DOTween.Sequence();
        playerPos = 0;
        //之前在左侧，无需变向
        if (player.anchoredPosition.x < 0)
        {
            sequence.Append(player.DOJumpAnchorPos(new Vector2(0, 0), 15, 1, 0.35f));
            sequence.OnComplete(() => {
                isAni = false;
            });
        }
        else
        {
            sequence.Append(player.DOJumpAnchorPos(new Vector2(0, 0), 15, 1, 0.35f));
            sequence.OnComplete(() => {
                isAni = false;
            });
        }
    }
    //跳转前的方向变化
    void ChangePlayerForward()
    {
        if (playerPos == -1)
        {
            player.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (playerPos == 1)
        {
            player.transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }
}
/// <summary>
/// 4LJ 任务实现
/// </summary>
public class TC_Game_4LJ_SY : BaseGamePanel
{
    public TC_Game_4LJ_ZhuGanAni_SY zhugan;
    public AT_Task_4_LJ_Sy task;
    //跳过玩法 button
    [Header("跳过button")]
    public Button skipButton;
    public override void InitPanel()
    {
        base.InitPanel();
        zhugan.Init(IsSuc);
        // After the 0.35 s countdown the close button is hidden, the poles start and the skip
        // button appears.
        LevelCommonEffectMgr.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.35f, () => {
            obj_Close.Hide();
            zhugan.StartGame();
            skipButton.gameObject.Show();
        });
    }
    /// <summary>
    /// 在动画中得到了比较出结果的方法
    /// </summary>
    /// <param name="f"></param>
    public void IsSuc(bool f)
    {
        if (f)
        {
            LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
                CloseWindow();
                task.CompleteTask(Vector3.zero);
                //任务成功
                if (skipButton.gameObject.activeSelf)
                {
                    skipButton.gameObject.Hide();
                }
            }, task.achievementID);
        }
        else
        {
            //失败
            LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                if (skipButton.gameObject.activeSelf)
                {
                    skipButton.gameObject.Hide();
                }
                // Retry restarts the game through GameAgain; declining runs CloseGame, which fails
                // the task.
                LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 101,task.achievementID);
            }, 102,task.achievementID);
        }
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    void CloseGame()
    {
        CloseWindow();
        // The panel is closed before the task is marked as failed.
        task.TaskManualFail();
    }
    void GameAgain()
    {
        // Init resets poles, player, the leg count and the duration before the new countdown.
        zhugan.Init(IsSuc);
        // As on the first open, the skip button comes back only when the countdown ends.
        LevelCommonEffectMgr.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.35f, () => {
            zhugan.StartGame();
            skipButton.gameObject.Show();
        });
    }
    void SeeAd()
    {
        // The return value of PlayAD is ignored; only the callback decides whether the game is
        // skipped.
        ADMgr.Instance.PlayAD(SeeAdCallBack, AdType.Passed, HCUtils.ConvertToAbsoluteID(task.achievementID, LevelSceneMananger.Instance.levelID));
    }
    void SeeAdCallBack(bool f)
    {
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
    /// <summary>
    /// 跳过玩法
    /// </summary>
    public void OnClickSkipButton()
    {
        SeeAd();
    }

    /// <summary>
    /// 跳过玩法
    /// </summary>
    void SkipGame()
    {
        // Stopping both sequences first keeps pole checks from reporting a result after the skip.
        zhugan.KillAll();
        if (skipButton.gameObject.activeSelf)
        {
            skipButton.gameObject.Hide();
        }
        LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            task.CompleteTask(Vector3.zero);
        }, task.achievementID);
    }
}
public class TC_Game_4LJ_ZhuGanAni_SY : MonoBehaviour
{
    public RectTransform trans_LeftZhuGan;
    public RectTransform trans_RightZhuGan;
    public TC_Game_4LJ_PlayerAni_SY player;
    public Action<bool> endAC;
    /// <summary>
    /// Duration in seconds of one pole leg; GetTime lowers it as legs accumulate.
    /// </summary>
    private float time = 1.6f;
    private Sequence seqL;
    private Sequence seqR;
    /// <summary>
    /// Legs created by both poles together; GetTime increments it.
    /// </summary>
    int count;
    /// <summary>
    /// Once set, JudgeIsContinue refuses every further check, so only one result is reported.
    /// </summary>
    public bool isGameEnd;
    public void Init(Action<bool> _endAC)
    {
        endAC = _endAC;
        // Both poles start at x ±130, the far end of their slide.
        trans_LeftZhuGan.anchoredPosition = new Vector2(-130, -39);
        trans_RightZhuGan.anchoredPosition = new Vector2(130, -39);
        player.InitPlayer();
        count = 0;
        isGameEnd = false;
        time = 1.6f;
    }
    public void StartGame()
    {
        LeStart();
        RiStart();
        player.isCanCLick = true;
    }
    public void LeStart()
    {
        if (seqL != null)
        {
            seqL.Kill();
        }
        seqL = DOTween.Sequence();
        // GetTime runs as each leg is built, so the count rises when a leg starts, not when it
        // ends.
        seqL.Append(trans_LeftZhuGan.DOAnchorPos(new Vector2(-20, -39), GetTime()).OnComplete(() =>
        {
            //向右前进
            if (JudgeIsContinue(0))
            {
                // The finished sequence is killed before a new one is stored in the same field.
                seqL.Kill();
                seqL = DOTween.Sequence();
                seqL.Append(trans_LeftZhuGan.DOAnchorPos(new Vector2(-130, -39), GetTime()).OnComplete(() =>
                {
                    if (JudgeIsContinue(-1))
                    {
                        LeStart();
                    }
                }));
            }
            else
            {
                seqR.Kill();
                return;
            }
        }));
    }

    public void RiStart()
    {
        if (seqR != null)
        {
            seqR.Kill();
        }
        seqR = DOTween.Sequence();
        seqR.Append(trans_RightZhuGan.DOAnchorPos(new Vector2(20, -39), GetTime()).OnComplete(() =>
        {
            //向做前进
            if (JudgeIsContinue(0))
            {
                seqR.Kill();
                seqR = DOTween.Sequence();
                seqR.Append(trans_RightZhuGan.DOAnchorPos(new Vector2(130, -39), GetTime()).OnComplete(() =>
                {
                    if (JudgeIsContinue(1))
                    {
                        RiStart();
                    }
                }));
            }
            else
            {
                seqL.Kill();
                return;
            }
        }));
    }
    /// <summary>
    /// 停止所有动画
    /// </summary>
    public void KillAll()
    {
        if (seqL != null)
        {
            seqL.Kill();
            seqL = null;
        }
        if (seqR != null)
        {
            seqR.Kill();
            seqR = null;
        }
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        if (seqL!=null)
        {
            seqL.Pause();
        }
        if (seqR != null)
        {
            seqR.Pause();
        }
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        if (seqL != null)
        {
            seqL.Play();
        }
        if (seqR != null)
        {
            seqR.Play();
        }
    }

    /// <summary>
    /// Durations drop by 0.25 s at counts 5, 13, 21 and 29: 1.6, 1.35, 1.1, 0.85, then 0.6. At
    /// count 40 or 41 the game ends in success, input stops and the poles are killed after 0.03 s;
    /// the current leg still gets its duration.
    /// </summary>
    float GetTime()
    {
        count++;
        if (count == 5 || count == 13 || count == 21 || count==29)
        {
            time = time - 0.25f;
        }
        if (count == 40|| count == 41)
        {
            //应该结束游戏
            isGameEnd = true;
            Debug.Log("游戏成功结束！");
            endAC?.Invoke(true);
            player.isCanCLick = false;
            HCUtils.TimeTween(0.03f, null, () =>
            {
                KillAll();
            });
        }
        return time;
    }

    /// <summary>
    /// Returns false after the game has ended or when the player stands in the lane being checked;
    /// the latter reports failure and stops both poles at once.
    /// </summary>
    bool JudgeIsContinue(int nowCount)
    {
        if (isGameEnd)
        {
            return false;
        }
        if (player.GetPlayerState() == nowCount)
        {
            //应该结束游戏
            isGameEnd = true;
            Debug.Log("游戏失败结束！");
            endAC?.Invoke(false);
            player.isCanCLick = false;
            KillAll();
            return false;
        }
        return true;
    }
}
