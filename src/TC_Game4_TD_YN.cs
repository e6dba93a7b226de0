/*
 * Runs a three-level tower puzzle. Each level's image steps through its own sprite list on a fixed
 * interval, and clicking a level freezes it and checks the sprite index it stopped on against the
 * answer in results. Update drives the cycling only while totalSwitch is set and the level's isOn
 * flag is true, and level 0 holds levels 1 and 2 until it is stopped. A correct level 0 swaps
 * towers[0] for towers[1], all three correct opens the success window, and a wrong pick offers a
 * retry through GameAgain. A successful ad through the skip button sets the answer sprites and
 * completes the task.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_TD_YN : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_TD_YN aT_IssueTask_TD_YN;
    public GameObject[] towers;
    public Image[] colorImgs;
    //灯光顺序
    public Sprite[] colors;
    public Sprite[] colors1;
    public Sprite[] colors2;

    /// <summary>
    /// Sprite index each level shows now; it starts at 0 and is the value JudgeTrue compares with
    /// results.
    /// </summary>
    int[] imgPos = new int[3];

    /// <summary>
    /// Per-level flag that lets Update keep cycling that level; it is cleared when the level is
    /// clicked.
    /// </summary>
    bool[] isOn = new bool[3];

    public bool[] result = new bool[3];

    /// <summary>
    /// Master switch for Update; it starts false, and within this class only GameAgain turns it on.
    /// </summary>
    public bool totalSwitch = false;

    public Button skipButton;
    public Image[] towerBtns;

    float doTimer_0 = 0.0f;
    float doTimer_1 = 0.0f;
    float doTimer_2 = 0.0f;

    /// <summary>
    /// Seconds between sprite steps for levels 0, 1 and 2.
    /// </summary>
    float[] limitTimes = new float[3] { 2.6f, 2.1f, 2.1f };

    /// <summary>
    /// Stays true until the countdown has finished once, so reopening the window does not run it
    /// again.
    /// </summary>
    bool isCountTime = true;

    /// <summary>
    /// Answer sprite index per level: level 0 must stop on 3, level 1 on 4 and level 2 on 1.
    /// </summary>
    int[] results = new int[3] { 3, 4, 1 };

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_TD_YN.isTriggerTask)
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
            if (isCountTime)
            {
                CountTime();
            }
        }
        
    }

    public void CountTime()
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () => {
            for (int i = 0; i < isOn.Length; i++)
            {
                // All three levels are unfrozen together, but Update still runs only level 0 until
                // it is stopped.
                isOn[i] = true;
            }
            isCountTime = false;
        });
    }

    //关闭窗口
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    private void Update()
    {
        if (totalSwitch)
        {
            // Returning here keeps levels 1 and 2 frozen while level 0 is still cycling.
            if (isOn[0])
            {
                ChangeLight(0);
                return;
            }
            if (isOn[1])
            {
                ChangeLight(1);
            }
            if (isOn[2])
            {
                ChangeLight(2);
            }
        }
    }

    //改变塔内灯光及记录位置
    public void ChangeLight(int index)
    {
        if (index == 0)
        {
            // Time builds up each frame. Once it passes the limit, the loop finds the next index,
            // (imgPos + 1) modulo colors.Length, shows it and resets the timer; with five sprites
            // and imgPos 4, the next index after 2.6 s is 0. Setting j to -1 restarts the scan,
            // but with the timer at zero nothing else changes, so each call makes at most one
            // step.
            doTimer_0 += Time.deltaTime;
            for (int j = 0; j < colors.Length; j++)
            {
                if (doTimer_0 >= limitTimes[0] && j == (imgPos[index] + 1) % colors.Length)
                {
                    doTimer_0 = 0f;
                    colorImgs[index].sprite = colors[j];
                    imgPos[index] = j;
                    if (j == colors.Length - 1)
                    {
                        j = -1;
                    }
                }
            }
        }
        else if (index == 1)
        {
            doTimer_1 += Time.deltaTime;
            // Levels 1 and 2 take their count from colors.Length but read colors1 and colors2, so
            // those arrays need at least as many sprites as colors.
            for (int k = 0; k < colors.Length; k++)
            {
                if (doTimer_1 >= limitTimes[1] && k == (imgPos[index] + 1) % colors.Length)
                {
                    doTimer_1 = 0f;
                    colorImgs[index].sprite = colors1[k];
                    imgPos[index] = k;
                    if (k == colors.Length - 1)
                    {
                        k = -1;
                    }
                }
            }
        }
        else
        {
            doTimer_2 += Time.deltaTime;
            for (int m = 0; m < colors.Length; m++)
            {
                if (doTimer_2 >= limitTimes[2] && m == (imgPos[index] + 1) % colors.Length)
                {
                    doTimer_2 = 0f;
                    colorImgs[index].sprite = colors2[m];
                    imgPos[index] = m;
                    if (m == colors.Length - 1)
                    {
                        m = -1;
                    }
                }
            }
        }
    }

    //点击每层塔后发生的事件
    public void ClickTower(int index)
    {
        // Freezing first keeps imgPos from advancing before the check; JudgeTrue clears the flag
        // again on success.
        isOn[index] = false;
        //判断是否选择正确
        JudgeTrue(index);
    }

    //判断选择正确与否及不同情况下结果
    public void JudgeTrue(int index)
    {
        int judgeNum = index;
        // Compares the frozen index with the answer: level 1 stopped at 4 passes, and stopped at 3
        // it fails.
        if (imgPos[judgeNum] != results[judgeNum])
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, () =>
                {
                    // Giving up stops every level before failing the task and closing the window.
                    for (int i = 0; i < isOn.Length; i++)
                    {
                        isOn[i] = false;
                    }
                    aT_IssueTask_TD_YN.TaskManualFail();
                    CloseWindow();
                    aT_IssueTask_TD_YN.trigger.RmL_AllAction();
                }, 2406, aT_IssueTask_TD_YN.achievementID);
            }, 2407, aT_IssueTask_TD_YN.achievementID);
            
        }
        else
        {
            result[index] = true;
            isOn[index] = false;
            // Solving level 0 replaces its tower with towers[1]; solving the other levels leaves
            // the towers as they are.
            if (index == 0)
            {
                HCUtils.Hide(towers[0].gameObject);
                towers[1].gameObject.SetActive(true);
            }
            // Success needs all three result flags, whatever order Update lets the levels be
            // solved in.
            if (IsWin())
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(()=> {
                    aT_IssueTask_TD_YN.CompleteTask(Vector2.zero);
                    CloseWindow();
                    totalSwitch = false;
                    aT_IssueTask_TD_YN.trigger.RmL_AllAction();
                }, aT_IssueTask_TD_YN.achievementID);
            }
        }
    }

    //判断是否已完成小游戏
    public bool IsWin()
    {
        bool isWin = true;
        for (int i = 0; i < result.Length; i++)
        {
            // Returns at the first unsolved level; the isWin variable itself never changes.
            if (result[i] == false)
            {
                return false;
            }
        }
        return isWin;
    }

    private void GameAgain()
    {
        // Resets every result flag and unfreezes every level, but imgPos and the timers keep their
        // values, so cycling resumes from the sprites last shown.
        aT_IssueTask_TD_YN.isTriggerTask = true;
        if (towers[1].activeSelf)
        {
            HCUtils.Hide(towers[1].gameObject);
        }
        towers[0].gameObject.SetActive(true);
        totalSwitch = true;
        for (int i = 0; i < isOn.Length; i++)
        {
            result[i] = false;
            isOn[i] = true;
        }
    }

    #region 看广告
    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_TD_YN.achievementID,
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
        // Stopping Update first keeps the answer sprites set below from being cycled away.
        totalSwitch = false;
        HCUtils.Hide(towers[0].gameObject);
        towers[1].gameObject.SetActive(true);
        // The loop runs over colorImgs but indexes towerBtns, so towerBtns needs at least as many
        // entries.
        for (int i = 0; i < colorImgs.Length; i++)
        {
            towerBtns[i].raycastTarget = false;
        }
        // Shows each level's answer sprite from its own list; the result flags and imgPos are not
        // updated.
        colorImgs[0].sprite = colors[results[0]];
        colorImgs[1].sprite = colors1[results[1]];
        colorImgs[2].sprite = colors2[results[2]];
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }
            aT_IssueTask_TD_YN.CompleteTask(Vector2.zero);
            CloseWindow();
            aT_IssueTask_TD_YN.trigger.RmL_AllAction();
        }, aT_IssueTask_TD_YN.achievementID);
    }
    #endregion
}
