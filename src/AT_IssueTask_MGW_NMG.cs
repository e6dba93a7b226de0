/*
 * Runs a timed challenge. Each clicked element plays its Animation and is locked, and its
 * AT_TaskItem_NMG reports back through CheckResult. The first report opens a one-second window.
 * When it ends, exactly four reports succeed and complete the task; any other count fails and
 * offers either a retry that restores the start positions or a manual fail.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MGW_NMG : AT_IssueTask
{
    public Transform endLine;

    private int endTotalNum;
    private List<Vector3> poss = new List<Vector3>();

    private bool isChecking;
    private bool isGameOver;

    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Start positions are kept for InitData's reset, and each element gets a
            // back-reference so it can call CheckResult.
            poss.Add(ATelements[i].transform.localPosition);
            ATelements[i].GetComponent<AT_TaskItem_NMG>().InitData(this);
        }
    }

    private void InitData()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].GetComponent<Animation>().Stop();
            ATelements[i].transform.localPosition = poss[i];
            ATelements[i].ElementContent.SetBoxState(true);
        }
        
        endTotalNum = 0;
        isChecking = false;
        isGameOver = false;
        HCUtils.Show(endLine);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isGameOver) return;
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_HuaSha_NMG");
        ATelements[clickItemIndex].GetComponent<Animation>().Play();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
    }

    public void CheckResult()
    {
        endTotalNum++;
        // Later reports still count but start no second timer.
        if (isChecking) return;
        isChecking = true;
        HCUtils.TimeTween(1f, null, () =>
        {
            HCUtils.Hide(endLine);
            // Exact match only: five reports in the window also fail.
            if (endTotalNum == 4)
            {
                // 成功
                isGameOver = true;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CompleteTask(Vector3.zero);
                }, -1);
            }
            else
            {
                // 失败
                isGameOver = true;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                    {
                        // Retry: InitData clears the counters and flags and reopens clicks.
                        InitData();
                    }, () =>
                    {
                        TaskManualFail();
                    }, 418, achievementID);
                }, 419, achievementID);
            }
        });
    }
}
