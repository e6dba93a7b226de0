/*
 * Runs a five-wheel password puzzle. InputNum must run first: it fills five rows of five letter
 * indices, with each row's answer at one slot and distinct random indices elsewhere, and then
 * shows slot 0 of every row. pwClick steps one wheel forward per click and checks all five
 * positions against winNum. A match, or a successful ad through the skip button, opens the success
 * window, whose callback completes the task and locks the buttons. nowPos is shared by pwClick and
 * isWin, and the rows built by InputNum are read by pwClick and InitilaizePW.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_JSZ_YN :  BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_JSZ_YN aT_IssueTask_JSZ_YN;
    public Image[] passwords;
    public Sprite[] letters;
    public Image[] buttonImgs;

    //当前密码进度
    public int[] nowPos = new int[5];

    //可用的密码
    List<int> usableNum = new List<int>();

    //胜利条件
    private int[] winNum = new int[5] { 2, -1, 3, 1, -1};

    //密码列表
    List<int[]> numberList = new List<int[]>();

    public Button skipButton;
    //打开游戏窗口播放音效
    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // The skip button is shown, through a 0.35 s HCUtils.TimeTween, only while the task is
        // triggered.
        if (aT_IssueTask_JSZ_YN.isTriggerTask)
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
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
    //单击按钮改变下标
    public void pwClick(int index)
    {

        // Example: a wheel at -1 (slot 4 shown) goes to 0 and shows slot 0; a wheel at 3 goes to
        // 4, shows slot 4 and is then stored as -1.
        nowPos[index]++;
        int c = nowPos[index];
        ChangeSprite(passwords[index], numberList[index][c]);
        if (c == 4)
        {
            nowPos[index] = -1;
        }
        // Checked after every click, so the win fires as soon as the last wheel lands on its
        // answer slot.
        if (isWin())
        {

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                //播放解密成功动画
                aT_IssueTask_JSZ_YN.TriggerStop();
                aT_IssueTask_JSZ_YN.OpenB();
                aT_IssueTask_JSZ_YN.CompleteTask(Vector3.zero);
                for (int i = 0; i < buttonImgs.Length; i++)
                {
                    buttonImgs[i].raycastTarget = false;
                }
                CloseWindow();
            }, aT_IssueTask_JSZ_YN.achievementID);
           
        }
    }

    //输入密码
    public void InputNum()
    {
        for (int i = 0; i < 5; i++)
        {
            // usableNum is the exclusion set for one row: first the row's answer, then each drawn
            // value, so the five random values differ from each other and from the answer. letters
            // needs at least six entries for the do-while to finish, and at least eight because
            // answer index 7 is displayed from it.
            usableNum.Clear();
            int c1 = PickNum(i);
            usableNum.Add(c1);
            int[] num = new int[5];
            for (int j = 0; j < num.Length; j++)
            {
                do
                {
                    num[j] = UnityEngine.Random.Range(0, letters.Length);
                } while (usableNum.Contains(num[j]));
                usableNum.Add(num[j]);
            }
            numberList.Add(num);
        }
        // WinNum overwrites one slot per row with that row's answer, so it must come after the
        // rows are built and before InitilaizePW; the answer appears only once per row because it
        // was excluded from the draws.
        WinNum();
        InitilaizePW();
    }

    //胜利密码
    public void WinNum()
    {
        //插入指定数字

        numberList[0][2] = 6;
        numberList[1][4] = 5;
        numberList[2][3] = 0;
        numberList[3][1] = 7;
        numberList[4][4] = 2;
    }

    //初始显示
    public void InitilaizePW()
    {
        // Shows slot 0 of each row, which matches the starting nowPos of 0.
        for (int i = 0; i < passwords.Length; i++)
        {
            int num = numberList[i][0];
            passwords[i].sprite = letters[num];
            passwords[i].SetNativeSize();
        }
    }

    //更换图片
    public void ChangeSprite(Image img, int num)
    {
        img.sprite = letters[num];
        img.SetNativeSize();
    }

    //求出指定数字（第一个数字）
    public int PickNum(int index)
    {
        // Answer letter index for each row; an index outside 0 to 4 falls through and returns 0.
        int sNum = 0;
        switch (index)
        {
            case 0:
                sNum = 6;
                break;
            case 1:
                sNum = 5;
                break;
            case 2:
                sNum = 0;
                break;
            case 3:
                sNum = 7;
                break;
            case 4:
                sNum = 2;
                break;
        }
        return sNum;
    }

    public bool isWin()
    {
        bool isWin = true;
        // All five positions are compared with no early exit, and every one must match.
        for (int i = 0; i < nowPos.Length; i++)
        {
            if (nowPos[i] != winNum[i])
            {
                isWin = false;
            }
        }
        return isWin;
    }
    
    #region 看广告
    private void SeeAd()
    {
        // The ad result comes back through SeeAdCallBack; only a successful view skips the puzzle.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_JSZ_YN.achievementID,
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
            // Shows each wheel's answer letter directly, using the same indices PickNum returns;
            // nowPos is left unchanged.
            ChangeSprite(passwords[0], 6);
            ChangeSprite(passwords[1], 5);
            ChangeSprite(passwords[2], 0);
            ChangeSprite(passwords[3], 7);
            ChangeSprite(passwords[4], 2);
            aT_IssueTask_JSZ_YN.CompleteTask(Vector3.zero);
            for (int i = 0; i < buttonImgs.Length; i++)
            {
                buttonImgs[i].raycastTarget = false;
            }
            // Clearing isTriggerTask stops later openings of the window from showing the skip
            // button.
            aT_IssueTask_JSZ_YN.isTriggerTask = false;
            aT_IssueTask_JSZ_YN.TriggerStop();
            aT_IssueTask_JSZ_YN.OpenB();
        }, aT_IssueTask_JSZ_YN.achievementID);
    }
    #endregion
}
