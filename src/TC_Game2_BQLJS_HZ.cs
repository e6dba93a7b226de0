/*
 * Runs a timed mini-game panel. After a countdown, the player moves tianTong between the pos
 * slots, and each call to ShowTianTong or ShowAppointTianTong reveals one object from
 * yuancailiao_Tiantong. After six reveals, a success window closes the panel and shows the task's
 * finishElement. GameFail opens a fail window and then a retry prompt, which leads to either
 * GameAgain (reset and a new countdown) or GameOver (close). The skip button plays an ad and, on
 * success, reveals everything and opens the same success window. isStartGame is set true only in
 * countdown callbacks and cleared on every ending path.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game2_BQLJS_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_TaskBase_BQLJS_HZ aT_TaskBase_BQLJS_HZ;

    public Sprite[] sprites;

    public Transform tianTong;
    public Transform[] pos;
    public Image[] buttonImg;

    [HideInInspector]
    public int currentIndex = -1;
    [Header("甜筒上的原材料")]
    public GameObject[] yuancailiao_Tiantong;
    [HideInInspector]
    public int progressIndex = 0;

    [HideInInspector]
    public bool isStartGame = false;
    public TC_DropMgr_BQLJS_HZ[] tC_DropMgr_BQLJS_HZs;

    [Header("跳过")]
    public Button skipButton;

    [HideInInspector]
    public int fourthlyIndex = 0;

    public void ShowTianTong()
    {
        // Uses progressIndex as the array index, so objects appear in array order.
        HCUtils.Show(yuancailiao_Tiantong[progressIndex]);
        progressIndex++;
        if (progressIndex == 6)
        {
            isStartGame = false;

            for (int i = 0; i < buttonImg.Length; i++)
            {
                // Turning off raycastTarget stops the buttons taking clicks while the success
                // window is open.
                buttonImg[i].raycastTarget = false;
            }

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                aT_TaskBase_BQLJS_HZ.finishElement.Show();
            }, aT_TaskBase_BQLJS_HZ.achievementID);
        }
    }

    /// <summary>
    /// The caller chooses which object to show, but progressIndex only counts calls, so showing the
    /// same index twice still counts twice toward six.
    /// </summary>
    public void ShowAppointTianTong(int index)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("iceCream");
        HCUtils.Show(yuancailiao_Tiantong[index]);
        progressIndex++;
        if (progressIndex == 6)
        {
            isStartGame = false;

            for (int i = 0; i < buttonImg.Length; i++)
            {
                buttonImg[i].raycastTarget = false;
            }

            // Unlike ShowTianTong, this path also hides the skip button before the success window
            // opens.
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                aT_TaskBase_BQLJS_HZ.finishElement.Show();
            }, aT_TaskBase_BQLJS_HZ.achievementID);
        }
    }

    public void GameFail()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

        isStartGame = false;
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            // When the fail window closes, the retry prompt receives GameAgain and GameOver as its
            // two callbacks.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameOver, 1817, aT_TaskBase_BQLJS_HZ.achievementID);
        }, 1818, aT_TaskBase_BQLJS_HZ.achievementID);
    }

    void GameOver()
    {
        for (int i = 0; i < buttonImg.Length; i++)
        {
            buttonImg[i].raycastTarget = false;
        }

        CloseWindow();
    }

    void GameAgain()
    {
        // Resets x and z to 0 but keeps the current y.
        tianTong.transform.localPosition = new Vector3(0, tianTong.transform.localPosition.y, 0);

        for (int i = 0; i < yuancailiao_Tiantong.Length; i++)
        {
            if (yuancailiao_Tiantong[i].activeSelf)
            {
                HCUtils.Hide(yuancailiao_Tiantong[i]);
            }
        }
        progressIndex = 0;

        // Returning to -1 means the next left or right click jumps straight to a middle slot.
        currentIndex = -1;

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () => {
            isStartGame = true;

            HCUtils.Show(skipButton.gameObject);
        });

        for (int i = 0; i < tC_DropMgr_BQLJS_HZs.Length; i++)
        {
            tC_DropMgr_BQLJS_HZs[i].ReSetElement();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        // Runs after the base close, so any path that closes the panel also hides the skip button.
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    /// <summary>
    /// 打开游戏
    /// </summary>
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.5f, () => {
            isStartGame = true;
            
            HCUtils.Show(skipButton.gameObject);
        });
    }

    /// <summary>
    /// 左侧按钮
    /// </summary>
    public void Z_ClickLeft()
    {
        // The first left click from -1 jumps to slot 1, and the first right click jumps to slot 2.
        // After that, left stops at 0 and right stops at 3. For example: -1, right gives 2, right
        // gives 3, and another right stays at 3.
        if (currentIndex == -1)
        {
            currentIndex = 1;
            tianTong.position = pos[currentIndex].position;
        }else if (currentIndex > 0)
        {
            currentIndex--;
            tianTong.position = pos[currentIndex].position;
        }
    }

    /// <summary>
    /// 右侧按钮
    /// </summary>
    public void Z_ClickRight()
    {       
        if (currentIndex == -1)
        {
            currentIndex = 2;
            tianTong.position = pos[currentIndex].position;
        }
        else if (currentIndex < 3)
        {
            currentIndex++;
            tianTong.position = pos[currentIndex].position;
        }
    }

    void SeeAd()
    {    
        // SeeAdCallBack receives the ad result; the other arguments are passed through unchanged.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_TaskBase_BQLJS_HZ.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // Only a true result skips; on false the message is logged and the game continues.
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
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

        isStartGame = false;

        for (int i = 0; i < buttonImg.Length; i++)
        {
            buttonImg[i].raycastTarget = false;
        }

        // Shows every hidden object no matter what progressIndex is, and leaves progressIndex
        // unchanged.
        for (int i = 0; i < yuancailiao_Tiantong.Length; i++)
        {
            if (!yuancailiao_Tiantong[i].activeSelf)
            {
                HCUtils.Show(yuancailiao_Tiantong[i]);
            }
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_TaskBase_BQLJS_HZ.finishElement.Show();
        }, aT_TaskBase_BQLJS_HZ.achievementID);
    }
}
