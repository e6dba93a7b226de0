/*
 * Runs a two-way guessing panel: opening the kettle shows a left and a right button, and a hidden
 * roll decides which side wins. OpenGameWindow rolls tempInt and restores a lotus saved by an
 * earlier win. ClickRight and ClickLeft play a 3-second reveal, then either save the side and
 * complete the task or open the fail and retry windows. Every win, including a skip earned by
 * watching an ad, goes through InitAndSendJson, which rewrites the level's saved JSON so GetJson
 * can read the "Lotus" list back. ActiveKettle must run before the kettle can be clicked, and
 * ClickKettle before either side.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_L1_TWG : BaseGamePanel
{
    [Space(20)]
    int tempInt;
    public Button right;
    public Button left;
    public Button kettle;
    /// <summary>
    /// Kettle sprite captured by ClickKettle and put back after each guess, so the kettle can be
    /// opened again on a retry.
    /// </summary>
    Sprite startKettle;
    public Sprite openKettle;

    public CanvasGroup rightKettle;
    public CanvasGroup leftKettle;

    public Image leftLotus;
    public Image rightLotus;
    public Sprite whiteSpr;
    public Sprite redSpr;

    public AT_IssueTask_RCZB_TWG aT_IssueTask_RCZB_TWG;

    public AT_ClickDoor13_TWG aT_ClickDoor13_TWG;
    public ATBaseMananger aTBaseMananger;

    public Button skipButton;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // The int overload of Range excludes the upper bound, so each of the six values is equally
        // likely and each side wins half the time.
        tempInt = UnityEngine.Random.Range(0, 6);

        // When achievement 13 is finished, the first side saved under "Lotus" is shown at full
        // opacity at once, using duration 0.
        if (aTBaseMananger.isAcieveFinish[13])
        {
            IList json = GetJson();

            // Returning here also skips the skip-button step below.
            if (json == null) return;

            switch (json[0])
            {
                case "Right":
                    rightLotus.DOFade(1, 0);
                    break;
                case "Left":
                    leftLotus.DOFade(1, 0);
                    break;
                default:
                    break;
            }
        }

        if (aT_IssueTask_RCZB_TWG.isTrigger[0])
        {
            // The skip button is offered only once trigger 0 of the task is set, and appears after
            // a 0.35 s delay.
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
    }

    public override void CloseWindow()
    {
        if (obj_Close != null) HCUtils.Hide(obj_Close);
        // Teardown waits for the 0.35 s InBack shrink. Only then are the mask and main hidden, the
        // close callback run, the level manager told, and the door's openIndex set to 1.
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            closeAc?.Invoke();
            MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
            aT_ClickDoor13_TWG.openIndex = 1;
        });

        // The skip button is hidden at once, not after the tween.
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
    }

    public void ActiveKettle()
    {
        // Moving the kettle to z -5 and enabling its Button makes it clickable, because a disabled
        // Button ignores clicks.
        kettle.transform.SetLocalPositionZ(-5);
        kettle.enabled = true;
    }

    public void ClickKettle()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        // The current sprite is stored before the swap to openKettle so ClickRight and ClickLeft
        // can restore it.
        startKettle = kettle.image.sprite;
        kettle.image.sprite = openKettle;

        HCUtils.Show(left.gameObject);
        HCUtils.Show(right.gameObject);
        left.image.DOFade(1, 0.5f);
        right.image.DOFade(1, 0.5f);

    }

    public void ClickRight()
    {
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // All three buttons are disabled for the reveal, so a second guess cannot start while one
        // is pending.
        kettle.enabled = false;
        right.enabled = false;
        left.enabled = false;
        kettle.image.DOFade(0, 0.5f);
        // Only the right fade's completion hides both side buttons, since both fades last the same
        // 0.5 s.
        right.image.DOFade(0, 0.5f).OnComplete(() => { HCUtils.Hide(right.gameObject); HCUtils.Hide(left.gameObject); });
        left.image.DOFade(0, 0.5f);
        // HCUtils.TimeTween receives 3 s, the rightKettle fade-in, and the handler that restores
        // the kettle and settles the guess.
        HCUtils.TimeTween(3, () => { rightKettle.DOFade(1, 0.5f); }, () =>
        {
            kettle.image.sprite = startKettle;
            kettle.image.DOFade(1, 0.5f);
            rightKettle.DOFade(0, 0.5f);
            // Example: tempInt 1 wins on the right and saves "Right". tempInt 4 loses: it whitens
            // the right lotus and opens the fail window after 1 s, and that window's callback
            // opens the retry window with GameAgain and CloseGame.
            if (tempInt < 3)
            {
                HCUtils.Hide(obj_Close);
                InitAndSendJson("Right");
                aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
            }
            else
            {
                rightLotus.sprite = whiteSpr;
                HCUtils.TimeTween(1, null, () =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 625, -1);
                    }, 626, -1);
                });
                // Setting tempInt to 6 keeps the answer on the left for the retry: 6 is not below
                // 3, so another right guess loses, while a left guess passes the >= 3 test.
                tempInt = 6;
            }
            // Runs on both outcomes, so the lotus fades in with its current sprite on a win or the
            // white one on a loss.
            rightLotus.DOFade(1, 0.5f);
        });
    }
    public void ClickLeft()
    {
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        kettle.enabled = false;
        right.enabled = false;
        left.enabled = false;
        kettle.image.DOFade(0, 0.5f);
        left.image.DOFade(0, 0.5f).OnComplete(() => { HCUtils.Hide(left.gameObject); HCUtils.Hide(right.gameObject); });
        right.image.DOFade(0, 0.5f);
        HCUtils.TimeTween(3, () => { leftKettle.DOFade(1, 0.7f); }, () =>
        {
            kettle.image.sprite = startKettle;
            kettle.image.DOFade(1, 0.5f);
            leftKettle.DOFade(0, 0.5f);
            // Mirror of ClickRight, where left wins for tempInt 3 to 5.
            if (tempInt >= 3)
            {
                HCUtils.Hide(obj_Close);
                InitAndSendJson("Left");
                aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
            }
            else
            {
                leftLotus.sprite = whiteSpr;
                HCUtils.TimeTween(1, null, () =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 625, -1);
                    }, 626, -1);

                });
                // Setting tempInt to 0 moves the answer to the right for the retry.
                tempInt = 0;
            }
            leftLotus.DOFade(1, 0.5f);
        });
    }

    /// <summary>
    /// Retry re-enables the buttons and offers the skip button again. The kettle sprite was already
    /// restored, so the player starts by reopening the kettle.
    /// </summary>
    private void GameAgain()
    {
        kettle.enabled = true;
        right.enabled = true;
        left.enabled = true;
        HCUtils.Show(skipButton.gameObject);
    }
    private void CloseGame()
    {
        // Declining the retry marks the task as manually failed.
        aT_IssueTask_RCZB_TWG.TaskManualFail();
    }

    /// <summary>
    /// Rebuilds the level's LevelInfo JSON: each existing key is copied through HCUtils.DicToList,
    /// the "Lotus" list is replaced by the saved list plus str, and the result is serialized back.
    /// Example: saved {"Lotus":["Right"]} with str "Right" stays unchanged because duplicates are
    /// not added, and an empty LevelInfo yields {"Lotus":[str]}.
    /// </summary>
    void InitAndSendJson(string str = null)
    {
        Dictionary<string, IList> keyValues = new Dictionary<string, IList>();
        List<string> strings = new List<string>();

        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo))
        {
            IDictionary dictionary = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo) as IDictionary;

            foreach (string key in dictionary.Keys)
            {
                keyValues.Add(key, HCUtils.DicToList(dictionary, key));
            }

            // GetJson parses the same LevelInfo again to read the current "Lotus" list.
            IList ActivityPosition = GetJson();

            if (ActivityPosition != null)
            {
                for (int i = 0; i < ActivityPosition.Count; i++)
                {
                    strings.Add((string)ActivityPosition[i]);
                }
            }
        }

        if (!strings.Contains(str)) strings.Add(str);

        if (keyValues.ContainsKey("Lotus"))
        {
            keyValues["Lotus"] = (IList)strings;
        }
        else
        {
            keyValues.Add("Lotus", (IList)strings);
        }

        // The new string replaces the saved LevelInfo in the local save struct for the current
        // level ID.
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo =

            MiniJSON.Json.Serialize(keyValues);
    }

    IList GetJson()
    {
        // Returns null when the level has no saved info, and otherwise the "Lotus" entry of the
        // parsed JSON via HCUtils.DicToList.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo)) return null;
        return HCUtils.DicToList(MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo) as IDictionary, "Lotus");
    }
    /// <summary>
    /// Moves to a neighbouring mini-game. It resets the task's finish element and the chat of
    /// trigger gameID + index - 1, closes this panel, and 0.5 s later (after the 0.35 s close
    /// tween) opens panel gameID + index. Example: gameID 2 with index 1 resets trigger 2 and opens
    /// panel 3.
    /// </summary>
    public void Z_MoveLevel(int index)
    {
        aT_IssueTask_RCZB_TWG.finishElement.Hide();
        aT_IssueTask_RCZB_TWG.finishElement.ElementContent.SetL_ClickAction(aT_IssueTask_RCZB_TWG.TaskGot);
        aT_IssueTask_RCZB_TWG.finishElement.SetLocalPositionZ(-5);
        aT_IssueTask_RCZB_TWG.ChangeATElementState(false);
        aT_IssueTask_RCZB_TWG.triggerEle_TWG[this.gameID + index - 1].Init_Chat(false, "");
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(this.gameID + index); });
    }

    void SeeAd()
    {
        // The ad's result arrives in SeeAdCallBack. The ID passed is built from the task's
        // achievement ID and the current level.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_RCZB_TWG.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // Only a watched ad skips the game; otherwise the panel stays as it is.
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

    /// <summary>
    /// A skip counts as a right-side win: the lotus turns red, "Right" is saved, and the task
    /// completes just as after a correct guess.
    /// </summary>
    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        rightLotus.sprite = redSpr;
        rightLotus.DOFade(1, 0.5f);
        kettle.enabled = false;
        HCUtils.Hide(obj_Close);
        InitAndSendJson("Right");
        aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
    }
}
