/*
 * Timed survival round: after a countdown, the panel switches on platform scrolling, the bomb
 * colliders, the player script and player physics. The player wins by lasting until finishTime
 * counts down from 30 to 0. The player script calls Z_Stop when the player falls or hits a bomb,
 * and calls RefishGame on retry, which restores the positions recorded when the round opened.
 * Running out the clock, or skipping after a finished ad, plays the success window, whose callback
 * closes the panel and completes the task.
 */
using UnityEngine;

public class TC_Game3_WQGJ_SD : BaseGamePanel
{
    /// <summary>
    /// Seconds left. It is only set to 30 or reduced by whole steps, so the == 0 test below is
    /// exact.
    /// </summary>
    float finishTime = 30;
    private Vector3[] startPos;
    private Vector3 startPlayerPos;

    public TC_WQGJ_di_SD[] tC_WQGJ_Di_SDs;
    public BoxCollider[] bomb;
    public TC_WQGJ_Player_SD tC_WQGJ_Player_SD;
    public Rigidbody player;
    public AT_IssueTask_WQGJ_SD aT_IssueTask_WQGJ_SD;

    public UnityEngine.UI.Button skipButton;
    //游戏已经进行
    bool isPlay;
    //iOS审核模式
    bool iosSkip;



    public UnityEngine.UI.Text textTime;
    float timer;

    private void Update()
    {
        if (isPlay && !iosSkip)
        {
            // The timer is reset to 0 rather than reduced by 1, so each tick takes at least a
            // second and any overshoot is dropped; e.g. frames of 0.4 s tick at 1.2 s.
            timer += Time.deltaTime;
            if (timer>1)
            {
                timer = 0;
                finishTime--;
                // Pads single digits, e.g. 9 shows as 09.
                if (finishTime < 10)
                {
                    textTime.text ="0"+finishTime.ToString();
                }
                else
                {
                    textTime.text = finishTime.ToString();
                }

                if (finishTime == 0)
                {
                    isPlay = false;

                    if (skipButton.gameObject.activeSelf)
                    {
                        HCUtils.Hide(skipButton.gameObject);
                    }

                    //胜利
                    Z_Stop();
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                    {
                        CloseWindow();
                        aT_IssueTask_WQGJ_SD.CompleteTask();
                    });
                }    
            }
        }
    }


    public void RefishGame()
    {
        //刷新玩游戏前的界面
        finishTime = 30;
        for (int i = 0; i < tC_WQGJ_Di_SDs.Length; i++)
        {
            if (tC_WQGJ_Di_SDs[i].trap != null)
            {
                HCUtils.Hide(tC_WQGJ_Di_SDs[i].trap);
            }
            tC_WQGJ_Di_SDs[i].count = 0;
            // startPos and startPlayerPos are filled only in OpenGameWindow's countdown callback,
            // so this must not run before a round has started.
            tC_WQGJ_Di_SDs[i].transform.localPosition = startPos[i];
        }
        player.transform.localPosition = startPlayerPos;
    }



    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        // Start positions are captured after the countdown, just before play, and these are what
        // RefishGame restores.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.35f, () => {
            HCUtils.Hide(obj_Close);

            startPlayerPos = player.transform.localPosition;
            startPos = new Vector3[tC_WQGJ_Di_SDs.Length];
            for (int i = 0; i < tC_WQGJ_Di_SDs.Length; i++)
            {
                startPos[i] = tC_WQGJ_Di_SDs[i].transform.localPosition;
            }

            Z_Play();
            isPlay = true;

        });
    }

    public void Z_Play()
    {
        isPlay = true;
        HCUtils.Show(skipButton.gameObject);
        for (int i = 0; i < tC_WQGJ_Di_SDs.Length; i++)
        {
            tC_WQGJ_Di_SDs[i].enabled = true;
        }

        for (int i = 0; i < bomb.Length; i++)
        {
            bomb[i].enabled = true;
        }

        tC_WQGJ_Player_SD.enabled = true;
        player.isKinematic = false;
    }

    public void Z_Stop()
    {
        isPlay = false;
        for (int i = 0; i < tC_WQGJ_Di_SDs.Length; i++)
        {
            tC_WQGJ_Di_SDs[i].enabled = false;
        }

        // The bomb colliders stay enabled, and making the body kinematic freezes the player's
        // physics in place.
        tC_WQGJ_Player_SD.enabled = false;
        player.isKinematic = true;
        HCUtils.Hide(skipButton.gameObject);
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_WQGJ_SD.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    /// <summary>
    /// 看广告回调
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            //看完广告进行跳过操作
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
    /// 跳过游戏
    /// </summary>
    private void SkipGame()
    {
        Z_Stop();
        //播胜利动效，1s后触发CompleteTask功能
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_WQGJ_SD.CompleteTask();
        });
    }
}
