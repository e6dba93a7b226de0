/*
 * Runs a five-dial combination lock. Each dial shows one of ten child objects, and a click steps
 * it forward with wrap-around. When the dials read 1, 3, 1, 2, 1 the dial images stop taking
 * clicks. After 0.2 s a success popup closes the panel and completes the task. isInOpen mirrors
 * whether the panel is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 游戏1电极锁
public class TC_Game1_DJJ_HZ : BaseGamePanel
{
    [Space(20)]
    public Image[] di_Img;

    public GameObject[] nums;
    /// <summary>
    /// _nums[i, j] is nums[i * 10 + j], so dial 2's digit 7 is nums[27]; nums needs at least 50
    /// entries in that order.
    /// </summary>
    GameObject[,] _nums = new GameObject[5, 10];

    /// <summary>
    /// Current digit per dial; all start at 0, so each dial's digit-0 object should start visible.
    /// </summary>
    int[] nowIndex = new int[5] { 0, 0, 0, 0, 0 };

    //表示是否当前面板界面，以便处理一进来就需要去Hierarchy但要注意是否面板界面
    [HideInInspector]
    public bool isInOpen;

    public AT_IssueTask_DJJ_HZ aT_IssueTask_DJJ_HZ;

    private void Start()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                _nums[i, j] = nums[(i * 10) + j];
            }
        }
    }

    public void Z_ClickNums(int index)
    {
        // Digits wrap: a dial at 9 hides 9 and shows 0.
        if (nowIndex[index] < 9)
        {
            HCUtils.Hide(_nums[index, nowIndex[index]]);
            HCUtils.Show(_nums[index, nowIndex[index] + 1]);
            nowIndex[index]++;
        }
        else
        {
            HCUtils.Hide(_nums[index, nowIndex[index]]);
            HCUtils.Show(_nums[index, 0]);

            nowIndex[index] = 0;
        }

        // Checked after every click, so the lock opens as soon as the last dial reaches its digit,
        // whatever order the dials were set in.
        if (nowIndex[0] == 1 && nowIndex[1] == 3 && nowIndex[2] == 1 && nowIndex[3] == 2 && nowIndex[4] == 1)
        {
            // Disabling the dial images blocks further clicks during the delay and popup.
            for (int j = 0; j < di_Img.Length; j++)
            {
                di_Img[j].raycastTarget = false;
            }

            HCUtils.TimeTween(0.2f, null, () =>
            {

                //弹窗
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    aT_IssueTask_DJJ_HZ.CompleteTask();
                }, aT_IssueTask_DJJ_HZ.achievementID);
            });
        }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        isInOpen = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
    }
}
