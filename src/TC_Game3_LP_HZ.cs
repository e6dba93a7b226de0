/*
 * Runs a colour-fill puzzle over 32 tiles. A colour button sets nowColorIndex, and each tile click
 * paints that tile and calls CheckResult, which counts matching tiles from the first one onward
 * and then spends one of five chances through ReduceTimes. When all 32 match, the shared success
 * window opens, and its callback closes the panel and completes the issue task. Reaching zero
 * chances without success opens the fail window and then the retry window, which calls GameAgain
 * or GameOver. Start must run before any tile click because it fills the service and button arrays
 * from images, and the skip button plays an ad whose success lets SkipGame end the puzzle as
 * solved.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game3_LP_HZ : BaseGamePanel
{
    [Space(20)]
    public GameObject zhezhao_Second;

    public GameObject body_Second;

    public Image chufaImg;

    public Transform tips;

    [Header("方块图片")]
    public Image[] images;

    public Image[] colorButtonImgs;

    public GameObject[] colorButtonCheck;

    public GameObject[] hulu;

    public AT_IssueTask_LP_HZ aT_IssueTask_LP_HZ;

    [Header("跳过")]
    public Button skipButton;

    [HideInInspector]
    public TC_PartsColorServices_LP_HZ[] tC_PartsColorServices_LP_HZs = new TC_PartsColorServices_LP_HZ[32];

    private Button[] buttons = new Button[32];

    /// <summary>
    /// Remaining chances. It also indexes hulu in ReduceTimes, so hulu must hold at least five
    /// entries.
    /// </summary>
    private int chanceCount = 5;

    private bool isOnlyOne = true;

    private int nowColorIndex = 0;

    private int sameCount = 0;

    /// <summary>
    /// Set only on success. It keeps ReduceTimes from opening the fail window when the last chance
    /// is spent on the winning click.
    /// </summary>
    private bool isSuc = false;

    public bool isCanReduce = false;

    /// <summary>
    /// The index must line up with the numeric values of the tiles' colorType, because CheckResult
    /// compares (int)colorType with nowColorIndex.
    /// </summary>
    public void Z_ClickColorButton(int index)
    {
        nowColorIndex = index;
        HCUtils.Show(colorButtonCheck[index]);
        for (int i = 0; i < colorButtonCheck.Length; i++)
        {
            if(i!=index)
            {
                if(colorButtonCheck[i].activeSelf)
                {
                    HCUtils.Hide(colorButtonCheck[i]);
                }
            }
        }
    }

    private void CheckResult()
    {
        // While this is false, a tile click paints without checking the result or spending a
        // chance.
        if(!isCanReduce)
        {
            return;
        }
        // Counts matches from tile 0 and stops at the first mismatch, so sameCount reaches 32 only
        // when every tile matches the current colour. For example, a mismatch at tile 5 leaves
        // sameCount at 5, and it is then reset to 0.
        for (int i = 0; i < tC_PartsColorServices_LP_HZs.Length; i++)
        {
            if((int)tC_PartsColorServices_LP_HZs[i].colorType != nowColorIndex)
            {
                break;
            }
            else
            {
                sameCount++;
            }
        }
        if(sameCount == 32)
        {
            isSuc = true;

            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow
                (() => 
                { 
                    CloseWindow(); 
                    aT_IssueTask_LP_HZ.CompleteTask(Vector3.zero);
                }, aT_IssueTask_LP_HZ.achievementID);
        }
        else
        {
            sameCount = 0;
        }
        // This also runs on success, so the winning click uses up a chance too.
        ReduceTimes();
    }

    private void ReduceTimes()
    {
        // Decrementing before hiding means the first spent chance hides hulu[4] and the fifth
        // hides hulu[0].
        chanceCount--;
        HCUtils.Hide(hulu[chanceCount]);

        // Tile clicks are ignored once chanceCount is 0 (see Start), so this branch is reached
        // once per round.
        if(chanceCount == 0&&!isSuc)
        {
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate 
            { 
                // The retry window gets GameAgain and GameOver as its two outcomes.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameOver,1819, aT_IssueTask_LP_HZ.achievementID);
            },1820 , aT_IssueTask_LP_HZ.achievementID);
        }
    }

    private void GameOver()
    {
        CloseWindow();
        aT_IssueTask_LP_HZ.TaskManualFail();
    }

    private void GameAgain()
    {
        HCUtils.Show(skipButton.gameObject);

        for (int i = 0; i < hulu.Length; i++)
        {
            HCUtils.Show(hulu[i]);
        }
        // Restoring five chances reopens tile clicks, whose handler requires chanceCount above 0.
        chanceCount = 5;
        sameCount = 0;
        isCanReduce = false;
        // Selects the first colour and its check mark before the tiles are reset.
        Z_ClickColorButton(0);
        ReSetPartsColor();

    }

    private void ReSetPartsColor()
    {
        for (int i = 0; i < tC_PartsColorServices_LP_HZs.Length; i++)
        {
            tC_PartsColorServices_LP_HZs[i].ReSetColor();
        }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // After 0.35 s the skip button appears. Tiles and colour buttons start taking clicks only
        // in the first-open branch, where raycastTarget is switched on.
        HCUtils.TimeTween(0.35f, null, delegate 
        {
            HCUtils.Show(skipButton.gameObject);
            if(isOnlyOne)
            {
                isOnlyOne = false;
                // The tip grows on Y, then its text and font are loaded from dynamic text 1821 and
                // the text is typed out over one second.
                Tweener t = tips.DOScaleY(0.8f, 0.3f);
                t.OnComplete(delegate 
                { 
                    string s = "";
                    Text text = tips.GetComponentInChildren<Text>();
                    (s, text.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1821);

                    tips.GetComponentInChildren<Text>().DOText(s, 1);
                });
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].raycastTarget = true;
                }
                for (int i = 0; i < colorButtonImgs.Length; i++)
                {
                    colorButtonImgs[i].raycastTarget = true;
                }
            }
        }
        );
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    private void Start()
    {
        for (int i = 0; i < tC_PartsColorServices_LP_HZs.Length; i++)
        {
            tC_PartsColorServices_LP_HZs[i] = images[i].GetComponent<TC_PartsColorServices_LP_HZ>();
            buttons[i] = images[i].GetComponent<Button>();
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            // Copies i so each listener keeps its own tile index rather than the loop's final
            // value.
            int temp = i;
            buttons[i].onClick.AddListener(delegate 
            { 
                if(chanceCount>0)
                {
                    tC_PartsColorServices_LP_HZs[temp].SetColor(nowColorIndex);
                    CheckResult();
                }
                
            });
        }
    }

    public void OpenSecondTC()
    {
        // Stops the trigger image from taking clicks. After the body scales in, the same tip
        // animation and raycast enabling as the first opening run.
        chufaImg.raycastTarget = false;
        HCUtils.Show(zhezhao_Second);
        body_Second.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear).OnComplete
            (
            delegate 
            {
                Tweener t = tips.DOScaleY(0.8f, 0.3f);
                t.OnComplete(delegate
                {
                    string s = "";
                    Text text = tips.GetComponentInChildren<Text>();
                    (s, text.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1821);

                    tips.GetComponentInChildren<Text>().DOText(s, 1);
                });
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].raycastTarget = true;
                }
                for (int i = 0; i < colorButtonImgs.Length; i++)
                {
                    colorButtonImgs[i].raycastTarget = true;
                }
            });
    }

    private void SeeAd()
    {
        // The ad result goes to SeeAdCallBack, and only a true result skips the game.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_LP_HZ.achievementID,MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if(f)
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

    private void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        // Turning off raycastTarget on every tile and colour button blocks further painting after
        // a skip.
        for (int i = 0; i < colorButtonImgs.Length; i++)
        {
            if (colorButtonImgs[i].raycastTarget)
            {
                colorButtonImgs[i].raycastTarget = false;
            }
        }

        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].raycastTarget)
            {
                images[i].raycastTarget = false;
            }
        }

        for (int i = 0; i < images.Length; i++)
        {
            // Every tile gets one fixed tint (RGB 160, 230, 131) to show the solved state.
            images[i].color = new Color(160 / 255f, 230 / 255f, 131/ 255f);
        }

        // Uses the same success path as a real solve: close the panel and complete the issue task.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow
                (() =>
                {
                    CloseWindow();
                    aT_IssueTask_LP_HZ.CompleteTask(Vector3.zero);
                }, aT_IssueTask_LP_HZ.achievementID);
    }
}
