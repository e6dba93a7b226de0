/*
 * Runs a timing game. Lines light one at a time, in a loop that advances every 0.8 seconds.
 * Pressing the button stops the loop and plays the ball animation for the lit line. One second
 * later, the task completes if the stopped index equals rightMan. Otherwise it shows a failure
 * window (1239) and then a retry window (1238), whose choices restart the loop or fail the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_XiuQiu_TT : BaseGamePanel
{
    public List<Transform> lines;
    public Button click_btn;
    public Animation ball;
    /// <summary>
    /// Index of the winning line, compared with currentIdx when the button is pressed.
    /// </summary>
    public int rightMan;

    private int currentIdx;
    private bool isStop;
    private AT_IssueTask_XQ_TT taskComp;
    /// <summary>
    /// The pending delay of the cycle, kept so a click can kill it before the next step.
    /// </summary>
    private Tween tween;

    public void TriggerTask(AT_IssueTask_XQ_TT comp)
    {
        taskComp = comp;

        StartGame();
        InitEvent();
    }

    void InitEvent()
    {
        click_btn.onClick.AddListener(() =>
        {
            if (isStop)
                return;
            // isStop blocks repeat presses and stops StartGame from rescheduling until a retry
            // clears it.
            isStop = true;
            tween.Kill();
            // Animation clips are numbered from 1, so line index 2 plays "ball3".
            ball.Play("ball" + (currentIdx+1));
            HCUtils.TimeTween(1f, null, () =>
            {
                ResetAllLineState();
                if(currentIdx == rightMan)
                {
                    taskComp.CompleteTask(Vector3.zero);
                }
                else
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                        {
                            // Retry puts the ball back at its start position and resumes the cycle
                            // from the line where it stopped.
                            ball.transform.localPosition = new Vector3(-0.087f,0.039f,0f);
                            isStop = false;
                            StartGame();
                        },() =>
                        {
                            taskComp.TaskManualFail();
                        }, 1238, taskComp.achievementID);
                    }, 1239, taskComp.achievementID);
                }
            });
        });
    }

    void StartGame()
    {
        if (isStop)
            return;

        ResetAllLineState();
        HCUtils.Show(lines[currentIdx]);

        // Each step re-calls StartGame after 0.8 seconds. With four lines, the index runs
        // 0,1,2,3,0.
        tween = HCUtils.TimeTween(0.8f, null, () =>
        {
            currentIdx = currentIdx + 1 >= lines.Count ? 0 : currentIdx + 1;
            StartGame();
        });
    }

    void ResetAllLineState()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            HCUtils.Hide(lines[i]);
        }
    }
}
