/*
 * Runs a three-step choice panel. Picking one of three options in step 1 fills the two step-2
 * options from config text, then fades step 1 out and step 2 in. The step-2 pick, together with
 * the step-1 pick, fills the two step-3 options the same way. The step-3 pick goes straight to
 * GameEnd, which reads all three picks from clickResult. Eleven of the twelve paths show a failure
 * text and fail the task; only the path 2, 1, 0 opens the success window and completes it. A skip
 * button runs an ad and, if it succeeds, takes that same success ending.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game6_DengShen_DH : BaseGamePanel
{
    [Space(20)]
    public Button[] first_buttons;
    public Image[] first_images;

    [Space(10)]
    public Button[] second_buttons;
    public Image[] second_images;

    [Space(10)]
    public Button[] thirdly_buttons;
    public Image[] thirdly_images;

    /// <summary>
    /// Indices 0 and 1 hold the step-2 options, and 2 and 3 the step-3 options; their font is reset
    /// to the current language before each fill.
    /// </summary>
    public Text[] _texts;//代价选项字符
    public GameObject title;
    public GameObject FailTC;
    public Text text_failTC;
    /// <summary>
    /// Prefixes for the A and B option lines; replaced by config texts 48 and 49 on the first
    /// opening.
    /// </summary>
    private string stringA = "A. ";
    private string stringB = "B. ";
    public AT_IssueTask_PB_DH aT_IssueTask_PB_DH;

    public Button skipButton;
    /// <summary>
    /// Set on the first OpenGameWindow; the click handlers and GameEnd all read it, so they rely on
    /// the panel having been opened once.
    /// </summary>
    private CFGMananger cfgMgr;
    private bool isOnlyOne = true;
    /// <summary>
    /// Set by CloseWindow and cleared on opening; the delayed close in GameFailed checks it to
    /// avoid closing again.
    /// </summary>
    private bool isClosedWindow;
    /// <summary>
    /// Index picked at each step: [0] is 0 to 2, while [1] and [2] are 0 or 1.
    /// </summary>
    private  int[] clickResult = new int[3];
    /// <summary>
    /// Length and start delay of the fade-out that ends steps 1 and 2.
    /// </summary>
    private float doFadeTimes = 0.4f;
    private float setDelayTimes = 0.1f;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        isClosedWindow = false;
        // The skip button is re-enabled on every opening but shown only after 0.35 seconds.
        skipButton.interactable = true;
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
        // The config manager and prefixes are fetched once per panel instance.
        if (isOnlyOne)
        {
            isOnlyOne = false;
            cfgMgr = MonoSingleton<CFGMananger>.Instance;
            stringA = cfgMgr.GetDynamicText(48).Item1;
            stringB = cfgMgr.GetDynamicText(49).Item1;
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isClosedWindow = true;
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    #region 按钮点击事件
    public void Z_ClickFirstButton(int index)
    {
        clickResult[0] = index;
        // Buttons lock at once so a second click cannot overwrite clickResult[0] during the fade.
        for (int i = 0; i < first_buttons.Length; i++)
        {
            first_buttons[i].interactable = false;
        }
        _texts[0].font = cfgMgr.GetCurrentLanguageFont();
        _texts[1].font = cfgMgr.GetCurrentLanguageFont();
        // Step-1 index i fills step 2 with config IDs 18 + 2i and 19 + 2i; for example, index 1
        // gives 20 and 21.
        switch (index)
        {
            case 0:
                ReFreshTextSecond(cfgMgr.GetDynamicText(18).Item1, cfgMgr.GetDynamicText(19).Item1);
                break;
            case 1:
                ReFreshTextSecond(cfgMgr.GetDynamicText(20).Item1, cfgMgr.GetDynamicText(21).Item1);
                break;
            case 2:
                ReFreshTextSecond(cfgMgr.GetDynamicText(22).Item1, cfgMgr.GetDynamicText(23).Item1);
                break;
        }
        // The chosen option is tinted green (RGB 180, 224, 134) and then fades with the others.
        first_images[index].color = new Color(180f/255, 224f/ 255, 134f/ 255, 1);
        first_images[0].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[0].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[1].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[1].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[2].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        // Only this last tween has OnComplete; all six fades share one delay and length, so it
        // fires as the whole step finishes fading.
        first_images[2].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes).OnComplete(() =>
        {
            //隐藏上一步图片
            HCUtils.Hide(first_images[0].transform.parent);
            //显示下一步
            HCUtils.Show(second_images[0].transform.parent);
            // Steps are swapped through the parent of each step's first image; the new step's two
            // images then fade to full alpha over 0.4 seconds.
            second_images[0].DOFade(1, 0.4f);
            second_images[1].DOFade(1, 0.4f);
        });
    }

    public void Z_ClickSecondButton(int index)
    {
        clickResult[1] = index;
        for (int i = 0; i < second_buttons.Length; i++)
        {
            second_buttons[i].interactable = false;
        }
        _texts[2].font = cfgMgr.GetCurrentLanguageFont();
        _texts[3].font = cfgMgr.GetCurrentLanguageFont();
        // Both cases pass the index through unchanged; any other value would leave the step-3
        // texts as they were.
        switch (index)
        {
            case 0:
                ReFreshTextThirdly(0);
                break;
            case 1:
                ReFreshTextThirdly(1);
                break;
        }
        second_images[index].color = new Color(180f / 255, 224f / 255, 134f / 255, 1);
        second_images[0].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        second_images[0].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        second_images[1].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        // As in step 1, this last tween's OnComplete swaps step 2 for step 3 once all four fades
        // end.
        second_images[1].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes).OnComplete(() =>
        {
            //隐藏上一步图片
            HCUtils.Hide(second_images[0].transform.parent);
            //显示下一步
            HCUtils.Show(thirdly_images[0].transform.parent);
            thirdly_images[0].DOFade(1, 0.4f);
            thirdly_images[1].DOFade(1, 0.4f);
        });
    }

    public void Z_ClickThirdlyButton(int index)
    {
        clickResult[2] = index;
        for (int i = 0; i < thirdly_buttons.Length; i++)
        {
            thirdly_buttons[i].interactable = false;
        }
        thirdly_images[index].color = new Color(180f / 255, 224f / 255, 134f / 255, 1);
        // The third pick has no fade and decides the outcome right away.
        GameEnd();
    }
    #endregion

    private void ReFreshTextSecond(string strA, string strB)
    {
        // Each option line is the A or B prefix followed by its config text.
        _texts[0].text = stringA + strA;
        _texts[1].text = stringB + strB;
    }

    private void ReFreshTextThirdly(int index)
    {
        // Step-3 texts use ID 24 + 4·first + 2·second and the one after it; for example, picks 2
        // and 1 give 34 and 35.
        switch (clickResult[0])
        {
            case 0:
                if (index == 0)
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(24).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(25).Item1;
                }
                else
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(26).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(27).Item1;
                }
                break;

            case 1:
                if (index == 0)
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(28).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(29).Item1;
                }
                else
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(30).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(31).Item1;
                }
                break;

            case 2:
                if (index == 0)
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(32).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(33).Item1;
                }
                else
                {
                    _texts[2].text = stringA + cfgMgr.GetDynamicText(34).Item1;
                    _texts[3].text = stringB + cfgMgr.GetDynamicText(35).Item1;
                }
                break;
        }
    }

    private void GameEnd()
    {
        text_failTC.font = cfgMgr.GetCurrentLanguageFont();
        // The failure text ID is 7 + 4·first + 2·second + third for every path up to 2, 0, 1; for
        // example, 1, 0, 1 gives 12. Path 2, 1, 0 is the success, and path 2, 1, 1 uses 17.
        switch (clickResult[0])
        {
            case 0:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(7).Item1;
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(8).Item1;
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(9).Item1;
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(10).Item1;
                        GameFailed();
                    }
                }
                break;
            case 1:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(11).Item1;
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(12).Item1;
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(13).Item1;
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(14).Item1;
                        GameFailed();
                    }
                }
                break;
            case 2:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(15).Item1;
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(16).Item1;
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        // The success path never sets text_failTC; GameSuccessed runs from the
                        // success window's callback.
                        if(skipButton.gameObject.activeSelf)
                        {
                            HCUtils.Hide(skipButton.gameObject);
                        }
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                        {
                            GameSuccessed();
                        }, aT_IssueTask_PB_DH.achievementID);
                    }
                    else
                    {
                        text_failTC.text = cfgMgr.GetDynamicText(17).Item1;
                        GameFailed();
                    }
                }
                break;
        }
    }

    private void GameFailed()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        // The failure box scales up to full size over 0.2 seconds.
        FailTC.transform.DOScale(Vector2.one, 0.2f);
        // The panel closes itself after 3 seconds unless it was already closed, while the task is
        // failed at once below.
        HCUtils.TimeTween(3f, null, () =>
        {
            if (!isClosedWindow)
            {
                CloseWindow();
            }
        }); 
        HCUtils.Hide(title);
        aT_IssueTask_PB_DH.TaskManualFail();
    }

    private void GameSuccessed()
    {
        // Closes the panel before completing the task at the zero vector.
        CloseWindow();
        aT_IssueTask_PB_DH.CompleteTask(Vector3.zero);
    }

    private void SeeAd()
    {
        // The ad result arrives in SeeAdCallBack; only a true result skips the game.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_PB_DH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            //跳过游戏
            Debug.Log("看广告成功，跳过玩法");
            SkipDengShenGame();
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
    /// Locks the buttons of all three steps, whichever step is showing, then ends like the winning
    /// path.
    /// </summary>
    private void SkipDengShenGame()
    {
        HCUtils.Hide(skipButton.gameObject);
        for (int i = 0; i < first_buttons.Length; i++)
        {
            first_buttons[i].interactable = false;
        }
        for (int i = 0; i < second_buttons.Length; i++)
        {
            second_buttons[i].interactable = false;
        }
        for (int i = 0; i < thirdly_buttons.Length; i++)
        {
            thirdly_buttons[i].interactable = false;
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            GameSuccessed();
        }, aT_IssueTask_PB_DH.achievementID);
    }
}
