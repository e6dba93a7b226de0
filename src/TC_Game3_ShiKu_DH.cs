/*
 * Runs a timed matching round: an arrow steps along a fixed track of four points, and at the point
 * where it stops, the image flickers in its own colour while the other images flicker in shuffled
 * colours. The player must then press the button at that point. MoveJianTouOne picks a random
 * first stop. Each correct press in Z_ClickFoXiang runs MoveJianTouTwo to the next stop, in the
 * order 0, 1, 2, 3, 0, and four correct presses win; any wrong press fails the round. nowPosIndex,
 * alreadyIndex and jtPassPos carry the round's state between the coroutines, FlickerFoXiang and
 * the click handler. isOverGame, gameFail and isInSkip decide whether closing reports a failure
 * and whether a finished arrow walk starts a flicker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using DG.Tweening;
public class TC_Game3_ShiKu_DH : BaseGamePanel
{

    /// <summary>
    /// Track points for the arrow; the walks index 0 to 3, so at least four are needed. nowPosIndex
    /// names both the point the arrow stopped on and the image and button at that point.
    /// </summary>
    [Space(20)]
    public Transform[] jtPos;
    public Transform jiantou;
    /// <summary>
    /// Indexed in step with foxiang_Buttons, jingwen_liang and fourColors; the loops walk all of
    /// them up to fourImages.Length.
    /// </summary>
    public Image[] fourImages;
    //四个狐香
    public Button[] foxiang_Buttons;
    //四个狐香
    public GameObject[] jingwen_liang;
    //四个竖状静文亮
    public GameObject[] foshou;
    /// <summary>
    /// Shown during a round only when the guide2 save flag is set, and hidden whenever the round
    /// ends in any way.
    /// </summary>
    public Button skip_button;
    [Space(10)]
    public AT_TaskBase_ShiKu_DH aT_TaskBase_ShiKu_DH;

    /// <summary>
    /// Points the arrow visits in the current walk, in order; MoveJianTouTwo clears it first, while
    /// MoveJianTouOne relies on it being empty from the field initialiser or GameAgain.
    /// </summary>
    private List<Transform> jtPassPos = new List<Transform>();
    //箭头经过的位置
    private List<int> alreadyIndex = new List<int>();


    /// <summary>
    /// Set on a win or a skip; it keeps CloseWindow from reporting a failure and StartCountTime
    /// from starting another round.
    /// </summary>
    private bool isOverGame;
    private int nowPosIndex;
    private int clickTimes;
    /// <summary>
    /// Set by a wrong press, whose handler already opens the fail window, so CloseWindow must not
    /// open it a second time.
    /// </summary>
    private bool gameFail;

    /// <summary>
    /// Once a skip starts, a walk still running in its coroutine finishes moving the arrow but no
    /// longer starts a flicker.
    /// </summary>
    private bool isInSkip;
    /// <summary>
    /// Looping fade-in tween per image, kept so SkipShiKuGame can kill running flickers; a slot
    /// stays null until its first flicker.
    /// </summary>
    private Tween[] tweens = new Tween[4];

    /// <summary>
    /// Every colour has alpha 0, so assigning one only sets the hue; the image stays invisible
    /// until SetAlpha or a fade raises the alpha.
    /// </summary>
    private Color[] fourColors = { new Color(1f, 0, 0, 0), new Color(0, 175f / 255f, 1f, 0f), new Color(62f / 255f, 1f, 0, 0), new Color(1, 232f / 255f, 0f, 0) };
    #region MyRegion
    /// <summary>
    /// InitGame parks the arrow; the registered level handler later restores the finished look when
    /// entry 2 of the achievement completion info is true.
    /// </summary>
    private void Start()
    {
        InitGame();
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() => {
               bool isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2];
               if (isComplete)
               {
                   HCUtils.Hide(foshou[1]);
                   HCUtils.Show(foshou[0]);
                   for (int j = 0; j < fourImages.Length; j++)
                   {
                       fourImages[j].color = fourColors[j];
                       HCUtils.SetAlpha(fourImages[j], 1f);
                       HCUtils.Show(jingwen_liang[j]);
                   }
                   jiantou.localPosition = jtPos[0].localPosition;
               }
           });

    }

    /// <summary>
    /// 初始化游戏
    /// </summary>
    private void InitGame()
    {
        jiantou.localPosition = jtPos[0].localPosition;
        nowPosIndex = 0;
    }

    /// <summary>
    /// 关闭ShiKu界面
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();

        // Closing mid-round counts as a failure: only when the round was not won, skipped, already
        // complete or failed by a press does this clear isOpenShiKu and open the fail window.
        if (!isOverGame && !MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2] && !gameFail)
        {
            //经文视口中验证锦囊中数据
            aT_TaskBase_ShiKu_DH.isOpenShiKu = false;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null,"",aT_TaskBase_ShiKu_DH.achievementID);
        }
        if (skip_button.gameObject.activeSelf)
        {
            HCUtils.Hide(skip_button.gameObject);
        }
        // StartGuide16 runs 0.5 s after every close, whatever the outcome, through the
        // LevelSceneMananger_DH subtype of the level manager.
        HCUtils.TimeTween(0.5f, null, () =>
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).StartGuide16();
        });

    }

    /// <summary>
    /// 打开游戏界面
    /// </summary>
    /// <param name="action"></param>
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // Opening starts the round only when NewGuideMgr exists and the guide1 flag is set in the
        // local save; otherwise the round is left unstarted.
        if (NewGuideMgr.instance != null)
        {
            if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide1)
            {
                StartCountTime();
            }
        }
    }

    /// <summary>
    /// 只有引导阶段用到
    /// </summary>
    public void StartCountTime()
    {
        if (!isOverGame)
        {
            // After 0.5 s, an incomplete achievement gets the countdown popup, whose callback
            // starts the first walk; a complete one gets the finished look instead.
            HCUtils.TimeTween(0.5f, null, () =>
            {
                bool isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2];
                if (!isComplete)
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
                    {
                        StartCoroutine(MoveJianTouOne());
                    });
                }
                else
                {
                    HCUtils.Hide(foshou[1]);
                    HCUtils.Show(foshou[0]);
                    for (int j = 0; j < fourImages.Length; j++)
                    {
                        fourImages[j].color = fourColors[j];
                        HCUtils.SetAlpha(fourImages[j], 1f);
                        HCUtils.Show(jingwen_liang[j]);
                    }
                }
            });
        }
    }

    /// <summary>
    /// 重新游戏
    /// </summary>
    void GameAgain()
    {

        // Resets the arrow, target, path, finished list and press count, and hides the lit images.
        // It then restarts through the same countdown-then-walk path as StartCountTime.
        jiantou.localPosition = jtPos[0].localPosition;
        nowPosIndex = 0;
        jtPassPos.Clear();
        alreadyIndex.Clear();
        clickTimes = 0;

        for (int j = 0; j < fourImages.Length; j++)
        {
            HCUtils.SetAlpha(fourImages[j], 0f);
            HCUtils.Hide(jingwen_liang[j]);
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
        {
            StartCoroutine(MoveJianTouOne());
        });
    }

    private IEnumerator MoveJianTouOne()
    {
        //传入阶段没有点击过皇香四个按钮，显示出跳过按钮
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2)
        {
            HCUtils.Show(skip_button.gameObject);
        }
        // Random.Range with int bounds excludes the upper one, so time is 5 to 8, the number of
        // steps in the first walk.
        int time = Random.Range(5, 8 + 1);
        Debug.Log("x+" + time);
        // The first walk follows AddToJtPassList's out-and-back path 0,1,2,3,3,2,1,0, cut to time
        // steps, so its last point is the target: 5 ends on jtPos[3], 6 on jtPos[2], 7 on jtPos[1]
        // and 8 on jtPos[0].
        switch (time)
        {
            case 5:
                //修改nowpos
                nowPosIndex = 3;
                break;
            case 6:
                nowPosIndex = 2;
                break;
            case 7:
                nowPosIndex = 1;
                break;
            case 8:
                nowPosIndex = 0;
                break;
        }
        for (int j = 0; j < time; j++)
        {
            AddToJtPassList(j);
        }
        // Each point is held 0.1 s, so a walk of 8 points takes 0.8 s before the flicker starts.
        for (int i = 0; i < jtPassPos.Count; i++)
        {
            jiantou.localPosition = jtPassPos[i].localPosition;
            yield return new WaitForSeconds(0.1f);
        }
        if (!isInSkip)
        {
            FlickerFoXiang(nowPosIndex);
        }
    }
    /// <summary>
    /// 显示箭头转动移动动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator MoveJianTouTwo()
    {
        jtPassPos.Clear();
        // Each branch moves the target to the next index, giving the fixed order 0, 1, 2, 3, 0
        // after the random first stop. From 0 the loop runs j = 1..6, giving points 1,2,3,3,2,1
        // and ending on 1.
        if (nowPosIndex == 0)
        {
            for (int j = nowPosIndex + 1; j < 8 - 1 + nowPosIndex; j++)
            {
                AddToJtPassList(j);
            }
            nowPosIndex = 1;
        }
        else if (nowPosIndex == 1)
        {
            // j = 2..5 gives points 2,3,3,2, ending on 2.
            for (int j = nowPosIndex + 1; j < 6 - 1 + nowPosIndex; j++)
            {
                AddToJtPassList(j);
            }
            nowPosIndex = 2;
        }
        else if (nowPosIndex == 2)
        {
            // From 2 the arrow goes back through 1 and 0, then out 0,1,2,3, ending on 3.
            jtPassPos.Add(jtPos[1]);
            jtPassPos.Add(jtPos[0]);
            for (int j = 0; j < 4; j++)
            {
                jtPassPos.Add(jtPos[j]);
            }
            nowPosIndex = 3;
        }
        else if (nowPosIndex == 3)
        {
            // From 3 it returns 3,2,1,0, ending on 0.
            for (int j = 3; j >= 0; j--)
            {
                jtPassPos.Add(jtPos[j]);
            }
            nowPosIndex = 0;
        }
        for (int i = 0; i < jtPassPos.Count; i++)
        {
            jiantou.localPosition = jtPassPos[i].localPosition;
            yield return new WaitForSeconds(0.1f);
        }
        if (!isInSkip)
        {
            FlickerFoXiang(nowPosIndex);
        }
    }

    /// <summary>
    /// Maps a step number to a track point: 0 to 3 go out, 4 to 7 come back 3,2,1,0, and any other
    /// value adds nothing.
    /// </summary>
    private void AddToJtPassList(int i)
    {
        if (i < 4)
        {
            jtPassPos.Add(jtPos[i]);
        }
        else if (i == 4)
        {
            jtPassPos.Add(jtPos[3]);
        }
        else if (i == 5)
        {
            jtPassPos.Add(jtPos[2]);
        }
        else if (i == 6)
        {
            jtPassPos.Add(jtPos[1]);
        }
        else if (i == 7)
        {
            jtPassPos.Add(jtPos[0]);
        }
    }

    /// <summary>
    /// Holds the colour indices 0 to 3 between flickers; FlickerFoXiang removes the target's index,
    /// shuffles the rest and adds it back, so the order changes but the four values stay.
    /// </summary>
    private List<int> randomList = new List<int>() { 0, 1, 2, 3 };
    private void FlickerFoXiang(int nowIndex)
    {
        // Only the target image gets its own colour; its index is removed from randomList before
        // the shuffle, so no other image can show that colour.
        fourImages[nowIndex].color = fourColors[nowIndex];
        int temp = 0;
        randomList.Remove(nowIndex);
        // Swaps each of the three remaining colour indices with a randomly chosen slot.
        for (int i = 0; i < randomList.Count; i++)
        {
            int index = Random.Range(0, randomList.Count);
            temp = randomList[i];
            randomList[i] = randomList[index];
            randomList[index] = temp;
        }

        int j = 0;
        // At most three images are neither the target nor done, so j never passes randomList's
        // three entries.
        for (int i = 0; i < fourImages.Length; i++)
        {
            if (nowIndex != i && !alreadyIndex.Contains(i))
            {
                fourImages[i].color = fourColors[randomList[j]];
                j++;
            }
        }
        // Unfinished images, the target included, fade in over 0.4 s four times (1.6 s) and then
        // fade out over 0.4 s; only then do the buttons become interactable, about 2 s after the
        // flicker starts. Done images keep their lit state.
        for (int i = 0; i < fourImages.Length; i++)
        {
            if (!alreadyIndex.Contains(i))
            {
                // _temp copies i so each callback fades its own image rather than the loop's final
                // value.
                int _temp = i;
                tweens[i] = fourImages[i].DOFade(1, 0.4f).SetLoops(4).OnComplete(() =>
                {
                    fourImages[_temp].DOFade(0, 0.4f).OnComplete(() =>
                    {
                        for (int k = 0; k < foxiang_Buttons.Length; k++)
                        {
                            if (!isInSkip)
                            {
                                foxiang_Buttons[k].interactable = true;
                            }
                            foxiang_Buttons[k].interactable = true;
                        }
                    });
                });
            }
        }
        randomList.Add(nowIndex);
    }


    /// <summary>
    /// 点击狐香事件
    /// </summary>
    public void Z_ClickFoXiang(int index)
    {
        // The buttons stay off until the next flicker ends, so presses during the arrow walk are
        // ignored.
        for (int j = 0; j < foxiang_Buttons.Length; j++)
        {
            foxiang_Buttons[j].interactable = false;
        }
        // Only the button at the target counts: with nowPosIndex 2, pressing index 2 lights image
        // 2 and walks on to 3, while any other index fails.
        if (index == nowPosIndex)
        {
            //判断是否打开箱子
            clickTimes++;
            // clickTimes is 1 to 4 here, so every correct press is recorded and lit; presses 1 to
            // 3 start the next walk, and the fourth wins.
            if (clickTimes < 5)
            {
                Debug.Log("正确的点击，继续下一次随机");
                //已点击的狐香
                alreadyIndex.Add(nowPosIndex);

                fourImages[index].color = fourColors[index];
                HCUtils.SetAlpha(fourImages[index], 1f);
                HCUtils.Show(jingwen_liang[index]);
            }
            if (clickTimes < 4)
            {
                StartCoroutine(MoveJianTouTwo());
            }
            if (clickTimes == 4)
            {
                // Set before the window opens so a later CloseWindow does not treat the round as
                // abandoned.
                isOverGame = true;
                if (skip_button.gameObject.activeSelf)
                {
                    HCUtils.Hide(skip_button.gameObject);
                }
                if (!obj_Close.activeSelf) { HCUtils.Show(obj_Close); }
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    GameSuccess();
                }, aT_TaskBase_ShiKu_DH.achievementID);
            }
        }
        else
        {
            // gameFail stops the CloseWindow called from this fail window's callback from opening
            // a second fail window.
            gameFail = true;
            //游戏失败，需要重玩
            //经文视口中验证锦囊中数据
            aT_TaskBase_ShiKu_DH.isOpenShiKu = false;
            if (skip_button.gameObject.activeSelf)
            {
                HCUtils.Hide(skip_button.gameObject);
            }
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                // With the guide2 flag the player is offered a retry through GameAgain or a close;
                // without it the window just closes.
                if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2)
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseWindow, 4, aT_TaskBase_ShiKu_DH.achievementID);
                }
                else
                {
                    CloseWindow();
                }
            }, 5, aT_TaskBase_ShiKu_DH.achievementID);
        }
    }

    /// <summary>
    /// 游戏成功
    /// </summary>
    private void GameSuccess()
    {
        // Slides foshou[1] to local y -28.7 over 1 s, then swaps it for foshou[0] and shows the
        // finish element.
        foshou[1].transform.DOLocalMoveY(-28.7f, 1f).OnComplete(() =>
        {
            HCUtils.Hide(foshou[1]);
            HCUtils.Show(foshou[0]);
            //锦囊中验证
            aT_TaskBase_ShiKu_DH.finishElement.Show();
        });
    }
    #endregion

    private void SeeAd()
    {
        // The ad id is built from the achievement id and the level id; the result arrives in
        // SeeAdCallBack.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_TaskBase_ShiKu_DH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID)); //播放广告
    }
    /// <summary>
    /// 看广告接口
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        // Only a completed ad skips; a failed one leaves the round as it is.
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipShiKuGame();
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
    /// 跳过石窟游戏
    /// </summary>
    private void SkipShiKuGame()
    {
        // isInSkip is set first so a walk still in its coroutine stops short of a new flicker;
        // killing the stored fade-ins stops running flickers.
        isInSkip = true;
        for (int i = 0; i < 4; i++)
        {
            if (tweens[i] != null)
            {
                tweens[i].Kill();
            }
        }
        HCUtils.Hide(foshou[1]);
        HCUtils.Show(foshou[0]);
        for (int j = 0; j < fourImages.Length; j++)
        {
            fourImages[j].color = fourColors[j];
            HCUtils.SetAlpha(fourImages[j], 1f);
            HCUtils.Show(jingwen_liang[j]);
            foxiang_Buttons[j].interactable = false;
        }
        // Sets the same finished look as Start's completed branch with every button disabled, and
        // isOverGame keeps CloseWindow from reporting a failure.
        jiantou.localPosition = jtPos[0].localPosition;
        HCUtils.Hide(skip_button.gameObject);
        isOverGame = true;
        if (!obj_Close.activeSelf) { HCUtils.Show(obj_Close); }
        // Unlike GameSuccess, the callback swaps foshou at once without the slide.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            HCUtils.Hide(foshou[1]);
            HCUtils.Show(foshou[0]);
            aT_TaskBase_ShiKu_DH.finishElement.Show();
        }, aT_TaskBase_ShiKu_DH.achievementID);
    }
}
