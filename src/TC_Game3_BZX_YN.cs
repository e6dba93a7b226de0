/*
 * Runs a memory puzzle over sixteen platforms. After a countdown, one random platform from each of
 * seven index groups lights up in turn, and the player must then click them in reverse order.
 * orderList holds the platforms still expected and shrinks with each correct click.
 * lightCoroutines keeps the lighting coroutines so a skip or a restart can stop them. A wrong
 * click drops the player, records the platform in wrongNum and offers a retry through GameAgain,
 * which resets state and calls ShowTheOrdor again. Emptying the list leads to the success window,
 * and a successful ad through the skip button goes there directly.
 */
using DG.Tweening;
using RotaryHeart.Lib.SerializableDictionary;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TC_Game3_BZX_YN : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_BZX_YN aT_IssueTask_BZX_YN;
    public Image[] lights;
    public Image[] falls;
    public GameObject player;
    public Transform finalPos;
    public Transform startPos;

    public Button skipButton;
    /// <summary>
    /// Platforms still to click, in lighting order; ClickFloor always expects the last entry and
    /// removes it.
    /// </summary>
    public List<int> orderList = new List<int>();
    /// <summary>
    /// Index of the platform that caused the fall, kept so GameAgain can hide its fall image.
    /// </summary>
    private int wrongNum;
    private List<Coroutine> lightCoroutines = new List<Coroutine>();


    //关闭窗口
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    //开始游戏
    public void ShowTheOrdor()
    {
        if (aT_IssueTask_BZX_YN.isTriggerTask)
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
        {
            // MakeOrdor appends, so orderList must be empty here; GameAgain clears it before
            // calling this method again.
            MakeOrdor();
            for (int i = 0; i < orderList.Count; i++)
            {
                // Each coroutine gets its list position as the basis for its delay, so the
                // platforms light one second apart.
                lightCoroutines.Add(StartCoroutine(StartLight(orderList[i], i)));
            }
        });

    }

    //生成点亮顺序
    public void MakeOrdor()
    {
        int random = 0;
        // Indices 1 to 7 each draw from a separate range with no overlap, so the seven platforms
        // are always distinct and Remove in ClickFloor deletes exactly the clicked one.
        for (int i = 1; i < 8; i++)
        {
            random = GetRandomNum(i);
            orderList.Add(random);
        }
    }

    //随机数生成
    private int GetRandomNum(int index)
    {
        int randomNum = 0;
        // Random.Range with int arguments excludes the upper bound, so the groups are 0-2, 3-4,
        // 5-6, 7-9, 10-11, 12-13 and 14-15; lights must hold at least 16 images.
        switch (index)
        {
            case 1:
                randomNum = Random.Range(0, 3);
                break;
            case 2:
                randomNum = Random.Range(3, 5);
                break;
            case 3:
                randomNum = Random.Range(5, 7);
                break;
            case 4:
                randomNum = Random.Range(7, 10);
                break;
            case 5:
                randomNum = Random.Range(10, 12);
                break;
            case 6:
                randomNum = Random.Range(12, 14);
                break;
            case 7:
                randomNum = Random.Range(14, 16);
                break;
        }
        return randomNum;
    }

    //点亮灯光
    IEnumerator StartLight(int index, int ordor)
    {
        //第i号顺序点亮平台
        yield return new WaitForSeconds(0.5f + ordor);
        // Timeline for ordor n: the fade-in starts at 0.5 + n s, reaches full at 1.5 + n s and
        // dims to 0.1 by 2.5 + n s; for the seventh platform (n = 6) that ends at 8.5 s.
        lights[index].DOFade(1, 1.0f);
        yield return new WaitForSeconds(1.0f);
        // Only the last platform's fade-out enables clicks, and only while the task is triggered,
        // so input stays blocked until the whole sequence has played.
        if ((ordor == 6) && aT_IssueTask_BZX_YN.isTriggerTask)
        {
            lights[index].DOFade(0.1f, 1.0f).OnComplete(StartClick);
        }
        else
        {
            lights[index].DOFade(0.1f, 1.0f);
        }
    }

    //点击平台方法
    public void ClickFloor(int index)
    {
        //点击时调用禁止点击方法
        StopClick();
        // Disabling all platforms first blocks further clicks while the player tween runs. The
        // expected platform is the last remaining entry, so an order of [1,4,6,8,10,13,15] must be
        // answered 15, 13, 10 and so on down to 1.
        if (index != orderList[orderList.Count - 1])
        {
            //点击的平台不正确则落下并禁止选择
            player.transform.DOMove(falls[index].transform.position, 1.0f).OnComplete(() =>
            {
                player.gameObject.SetActive(false);
                falls[index].gameObject.SetActive(true);
                // Clearing isTriggerTask here keeps a later ShowTheOrdor from enabling clicks
                // until GameAgain sets it back.
                aT_IssueTask_BZX_YN.isTriggerTask = false;
                wrongNum = index;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                    // The retry window gets GameAgain for a retry and a give-up action that fails
                    // the task and closes the panel.
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, () =>
                    {
                        aT_IssueTask_BZX_YN.TaskManualFail();
                        CloseWindow();
                        StopClick();
                    }, 2400, aT_IssueTask_BZX_YN.achievementID);
                }, 2401, aT_IssueTask_BZX_YN.achievementID);
                
            });
        }
        else
        {
            // Removed before the move finishes, so the next click is already compared with the
            // next platform.
            orderList.Remove(index);
            //点击正确则移动角色到平台上，并使平台无法再次点击
            player.transform.DOMove(lights[index].transform.position, 1.0f).OnComplete(() =>
            {
                // Re-enables every platform for the next pick, then turns off the one the player
                // just landed on.
                StartClick();
                lights[index].raycastTarget = false;
                if (orderList.Count == 0)
                {
                    // With nothing left to click, input stays off while the player walks to
                    // finalPos and the success window opens.
                    StopClick();
                    player.transform.DOMove(finalPos.position, 1.0f).OnComplete(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(()=> {
                            aT_IssueTask_BZX_YN.CompleteTask(Vector3.zero);
                            aT_IssueTask_BZX_YN.isTriggerTask = false;
                            if (skipButton.gameObject.activeSelf)
                            {
                                HCUtils.Hide(skipButton.gameObject);
                            }
                        }, aT_IssueTask_BZX_YN.achievementID);
                        
                    });
                }
            });

        }
    }

    //开始点击方法
    public void StartClick()
    {
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].raycastTarget = true;
        }
    }
    //禁止点击方法
    public void StopClick()
    {
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].raycastTarget = false;
        }
    }

    //关闭多余平台
    private void CloseFloor(int index)
    {
        switch (index)
        {
            case 0:
            case 1:
            case 2:
                for (int i = 0; i < 3; i++)
                {
                    lights[i].raycastTarget = false;
                }
                break;
            case 3:
            case 4:
            case 5:
                for (int i = 3; i < 6; i++)
                {
                    lights[i].raycastTarget = false;
                }
                break;
            case 6:
            case 7:
            case 8:
            case 9:
                for (int i = 6; i < 10; i++)
                {
                    lights[i].raycastTarget = false;
                }
                break;
            case 10:
            case 11:
            case 12:
                for (int i = 10; i < 13; i++)
                {
                    lights[i].raycastTarget = false;
                }
                break;
            case 13:
            case 14:
            case 15:
                for (int i = 13; i < 16; i++)
                {
                    lights[i].raycastTarget = false;
                }
                break;


        }
    }

    //完成小游戏
    public void FinishAT()
    {
        // Only places the player at the end point; it does not complete the task or stop the
        // lights.
        player.transform.position = finalPos.position;
    }

    #region 看广告
    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_BZX_YN.achievementID,
                MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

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

    private void SkipGame()
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }
            // Stops the pending light coroutines so the last one cannot re-enable clicks after the
            // skip.
            StopLight();
            StopClick();
            aT_IssueTask_BZX_YN.isTriggerTask = false;
            player.transform.position = finalPos.position;
            aT_IssueTask_BZX_YN.CompleteTask(Vector3.zero);
        }, aT_IssueTask_BZX_YN.achievementID);
    }
    //暂停所有协程
    public void StopLight()
    {
        // Null entries are skipped, and the list is cleared so a restart begins with an empty set.
        for (int i = 0; i < lightCoroutines.Count; i++)
        {
            if (lightCoroutines[i] != null)
            {
                StopCoroutine(lightCoroutines[i]);
            }
        }
        lightCoroutines.Clear();
    }
    #endregion
    //重新开始
    private void GameAgain()
    {
        // Stops any lighting still in progress before the new sequence starts below.
        StopLight();
        HCUtils.Hide(falls[wrongNum].gameObject);
        player.gameObject.SetActive(true);
        player.transform.position = startPos.position;
        // Set back to true so ShowTheOrdor shows the skip button again and the final light can
        // enable clicks.
        aT_IssueTask_BZX_YN.isTriggerTask = true;
        // Cleared because MakeOrdor appends; leftover entries would change which platform
        // ClickFloor expects.
        orderList.Clear();
        ShowTheOrdor();
    }
}
