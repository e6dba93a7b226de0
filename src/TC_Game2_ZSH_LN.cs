/*
 * Runs a swap puzzle. The first click on a task item marks it with kuang, a second click on the
 * same item clears the mark, and a click on another item exchanges both their positions and their
 * index values. IsGameOver passes only when each array element's index equals its own slot. A
 * failure opens a fail window and then a retry or close choice. A success, or a skip after a
 * rewarded ad, closes the panel and completes the task. pos is scratch space that only SkipGame
 * uses.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using cfg.SheetDialog;

/// <summary>
/// zsh
/// </summary>
public class TC_Game2_ZSH_LN : BaseGamePanel
{
    public AT_IssueTask_ZSH_LN aT_IssueTask_ZSH_LN;
    public AT_TaskItem_ZSH_LN[] aT_TaskItem_ZSH_LN;
    public Transform kuang;

    /// <summary>
    /// Holds the pending first selection, or null when nothing is selected.
    /// </summary>
    private AT_TaskItem_ZSH_LN lastBox;
    private List<Vector3> pos = new List<Vector3>();
    /// <summary>
    /// 添加收集物的数量
    /// </summary>
    /// <param name="action"></param>
    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // Each open appends five more zero entries, and SkipGame indexes this list by item index.
        for (int i = 0; i < 5; i++)
        {
            pos.Add(Vector3.zero);
        }
    }

    public void Z_ClickBtn(AT_TaskItem_ZSH_LN thisBox)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (lastBox == null)
        {
            lastBox = thisBox;
            kuang.position = lastBox.transform.position;
            kuang.gameObject.Show();
        }
        else
        {
            if (lastBox == thisBox)
            {
                kuang.gameObject.Hide();
                lastBox = null;
                return;
            }
            else
            {
                // Swapping index along with position keeps each index tied to a screen spot rather
                // than to an item. For example, A at P with index 2 and B at Q with index 0 become
                // A at Q with index 0 and B at P with index 2.
                int index = lastBox.index;
                lastBox.index = thisBox.index;
                thisBox.index = index;
                kuang.gameObject.Hide();
            }

            Vector3 lastPos = lastBox.transform.position;
            lastBox.transform.position = thisBox.transform.position;
            thisBox.transform.position = lastPos;
            lastBox = null;
        }

    }

    /// <summary>
    /// 小游戏是否成功方法
    /// </summary>
    public void IsGameOver()
    {
        //检查合成物品是否为我们想要
        for (int i = 0; i < aT_TaskItem_ZSH_LN.Length; i++)
        {
            // The check stops at the first element that sits on a spot tagged with another number
            // and shows the failure.
            if (aT_TaskItem_ZSH_LN[i].index != i)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 2508, aT_IssueTask_ZSH_LN.achievementID);

                }, 2507, aT_IssueTask_ZSH_LN.achievementID);

                return;
            }
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZSH_LN.CompleteTask(Vector3.zero);
        });

    }

    private void CloseGame()
    {
        CloseWindow();
        aT_IssueTask_ZSH_LN.TaskManualFail();
    }
    /// <summary>
    /// Retry does nothing, so the board keeps its current arrangement for further swaps.
    /// </summary>
    private void GameAgain() { }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, ADMgr.ADLogPos.RewardAD, HCUtils.ConvertToAbsoluteID(aT_IssueTask_ZSH_LN.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    private void SeeAdCallBack(bool f)
    {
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
    /// <summary>
    /// 按钮 点击后跳过玩法
    /// </summary>
    public void OnClickSkipButton()
    {
        SeeAd();
    }

    private void SkipGame()
    {
        //转移位置
        for (int i = 0; i < aT_TaskItem_ZSH_LN.Length; i++)
        {
            // The first pass records the spot for each tag as pos[tag], and the second pass moves
            // item i onto pos[i]. For example, if item0 holds tag 2 at P and item2 holds tag 0 at
            // Q, then item0 moves to Q and item2 moves to P.
            int index = aT_TaskItem_ZSH_LN[i].index;
            pos[index] = aT_TaskItem_ZSH_LN[i].transform.position;
        }
        for (int i = 0; i < aT_TaskItem_ZSH_LN.Length; i++)
        {
            aT_TaskItem_ZSH_LN[i].transform.position = pos[i];
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZSH_LN.CompleteTask(Vector3.zero);
        });
    }
}
