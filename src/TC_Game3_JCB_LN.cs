/*
 * Runs a shooting game with three shots. The birds and the crosshair follow their own looping
 * paths, and each bird calls SetTargetObj and SetCrosshair while the crosshair is near it.
 * ClickFrie spends a shot, sends blood[3] to the crosshair, and kills the current target if there
 * is one. After the third shot, IsGameOver requires three kills. The unlock flags, one per bird
 * index, choose the crosshair sprite and block the target from being cleared while any bird is
 * flagged. A failure offers a retry, which runs GameAgain, or a close, which fails the task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using cfg.SheetDialog;

public class TC_Game3_JCB_LN : BaseGamePanel
{
    public AT_IssueTask_JCB_LN aT_IssueTask_JCB_LN;
    /// <summary>
    /// The array holds three flags, so bird indices must be 0, 1 or 2.
    /// </summary>
    private bool[] unlock = new bool[3];
    private BirdMove_LN targetObj;      //目标物体
    private int clickCount;              //点击的次数
    private int hitCount;                //击杀小鸟的次数
    /// <summary>
    /// blood[0] to blood[2] are the shot markers hidden one per shot, and blood[3] is the
    /// projectile, so at least four entries are needed.
    /// </summary>
    public GameObject[] blood;
    public List<BirdMove_LN> bird;      //鸟的数量
    public Image crosshair;             //准心
    public Sprite noHit;
    public Sprite yesHit;
    public Transform[] paths;
    public AudioClip hitBirdClip;

    public bool tcState;
    private Vector3 startPos;
    private Vector3 targetPos;
    private bool isFrie;                //是否开火
    private bool isOver;                //是否结束游戏

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="action"></param>
    public override void OpenGameWindow(Action action)
    {
        // The birds and the crosshair start only after the 0.35-second scale-in finishes.
        tcState = true;
        isOver = false;
        clickCount = 0;
        hitCount = 0;
        targetObj = null;
        for (int i = 0; i < blood.Length; i++)
        {
            blood[i].Show();
        }
        if (obj_Close != null)
        {
            obj_Close.Hide();
        }
        main.Show();
        zhezhao.Show();
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (obj_Close != null)
            {
                obj_Close.Show();
            }
            for (int i = 0; i < bird.Count; i++)
            {
                bird[i].Move();
            }
            CrosshairMove();
        });
        closeAc = action;
        InitPanel();
    }
    public override void CloseWindow()
    {
        tcState = false;
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].Pause();
            bird[i].gameObject.Hide();
        }
        isOver = true;
        base.CloseWindow();
    }

    /// <summary>
    /// 按钮开火
    /// </summary>
    public void ClickFrie()
    {
        // isFrie blocks a new shot until the 0.2-second tween has returned blood[3] to startPos.
        if (isOver || isFrie)
        {
            return;
        }
        isFrie = true;
        startPos = blood[3].transform.localPosition;
        targetPos = crosshair.transform.localPosition;
        // clickCount is read before it is incremented, so the shots hide blood[0], blood[1] and
        // blood[2] in turn.
        blood[clickCount].Hide();
        clickCount++;
        blood[3].transform.DOLocalMove(targetPos, 0.2f).OnComplete(() =>
        {
            // On the third shot clickCount is 3, so this hides the projectile itself once it
            // reaches the crosshair.
            if (clickCount >= 3)
            {
                blood[clickCount].Hide();
            }
            blood[3].transform.localPosition = startPos;
            isFrie = false;
        });
        if (targetObj != null)
        {
            Debug.Log("Kill");
            targetObj.Stop();
            // The bird's flag is cleared here because Stop makes its Update return early, so the
            // bird will never clear the flag itself.
            unlock[targetObj.index] = false;
            crosshair.sprite = noHit;
            Singleton<AudioSourceManager>.Instance.PlayEffectAduio(hitBirdClip);
            hitCount++;
            // A local copy is needed because targetObj is set to null before the 1-second callback
            // runs.
            BirdMove_LN hitBird = targetObj;
            HCUtils.TimeTween(1, null, () =>
            {
                hitBird.gameObject.Hide();
            });
            targetObj = null;
        }

        // The result is judged at once, while the projectile tween is still running.
        if (clickCount >= 3)
        {
            //判断什么情况
            IsGameOver();
        }
        // The next frame's SetCrosshair from a bird that is still in range restores the hit
        // sprite.
        crosshair.sprite = noHit;
    }
    /// <summary>
    /// 准心动画
    /// </summary>
    private void CrosshairMove()
    {
        Vector3[] A = new Vector3[paths.Length];
        for (int i = 0; i < A.Length; i++)
        {
            A[i] = paths[i].localPosition;
        }
        // The crosshair runs the 10-second path forward and then backward, endlessly, until
        // DOKill.
        crosshair.transform.DOLocalPath(A, 10).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    public void SetTargetObj(BirdMove_LN obj)
    {
        Debug.Log(obj.name);
        targetObj = obj;
    }
    public void SetTargetObjIsNull()
    {
        // Clearing is refused while any flag is set. For example, if bird 0 is in range and bird 1
        // updates later out of range, bird 1 sees unlock[0] and leaves the target alone.
        if (unlock[0] || unlock[1] || unlock[2])
        {
            return;
        }
        targetObj = null;
    }
    public void SetCrosshair(int index, bool isTrue = false)
    {
        unlock[index] = isTrue;
        if (unlock[0] || unlock[1] || unlock[2])
        {
            crosshair.sprite = yesHit;
        }
        else
        {
            crosshair.sprite = noHit;
        }
    }
    /// <summary>
    /// 判断游戏是否结束方法
    /// </summary>
    private void IsGameOver()
    {
        isOver = true;
        // Three shots with fewer than three kills is a failure, so every shot must hit.
        if (hitCount < 3)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 2510, aT_IssueTask_JCB_LN.achievementID);

            }, 2509, aT_IssueTask_JCB_LN.achievementID);

            return;
        }
        // On success the birds and the crosshair are stopped and the CollectBox entry is updated
        // before the success window opens.
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].Pause();
        }
        crosshair.transform.DOKill();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(aT_IssueTask_JCB_LN.achievementID, true);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_JCB_LN.CompleteTask(Vector3.zero);
        });
    }

    private void CloseGame()
    {
        CloseWindow();
        aT_IssueTask_JCB_LN.TaskManualFail();
    }

    /// <summary>
    /// The retry re-runs Move on every bird, which shows each one again, including birds hit in the
    /// failed round, and restores its start sprite and alpha.
    /// </summary>
    private void GameAgain()
    {
        isOver = false;
        clickCount = 0;
        hitCount = 0;
        targetObj = null;
        crosshair.sprite = noHit;
        for (int i = 0; i < blood.Length; i++)
        {
            blood[i].Show();
        }
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].Move();
        }
        CrosshairMove();
    }
    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, ADMgr.ADLogPos.RewardAD, HCUtils.ConvertToAbsoluteID(aT_IssueTask_JCB_LN.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    private void SeeAdCallBack(bool f)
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
    /// 按钮 点击后跳过玩法
    /// </summary>
    public void OnClickSkipButton()
    {
        SeeAd();
    }

    private void SkipGame()
    {
        // Setting isOver blocks shots while the success window is open.
        isOver = true;
        //胜利
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_JCB_LN.CompleteTask(Vector3.zero);
        });
    }
}
