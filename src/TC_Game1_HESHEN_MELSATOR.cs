/*
 * A single-choice question panel in which each button in choose_btns reports its list index, and
 * only rightIdx (2 unless set in the Inspector) completes the task. After any answer, clicks stay
 * locked until the player retries from the game-again window. Giving up there fails the task and
 * closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game1_HESHEN_MELSATOR : BaseGamePanel
{
    public List<Button> choose_btns;
    public AT_Issue_PHTMX_MELSATOR taskcomp;
    public Transform skip_btn;
    public int rightIdx = 2;
    private bool isCanClick = true;

    public override void InitPanel()
    {
        // isInit keeps the listeners from being added again when the panel is initialised more
        // than once.
        if (isInit)
        {
            return;
        }
        isInit = true;
        InitEvent();
    }

    private void InitEvent()
    {
        for (int i = 0; i < choose_btns.Count; i++)
        {
            // Copies the loop counter so each listener keeps its own index; capturing i directly
            // would make every button pass the final count.
            int idx = i;
            choose_btns[i].onClick.AddListener(()=> 
            {
                SelectedAnswer(idx);
            });
        }
    }

    private void SelectedAnswer(int selectedIdx)
    {
        if (!isCanClick)
        {
            return;
        }
        // Locking before the result windows open stops a second answer while they are showing.
        isCanClick = false;
        if (selectedIdx == rightIdx)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(()=> 
            {
                taskcomp.CompleteTask(Vector3.zero);
                CloseWindow();
            }));
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> {
                    isCanClick = true;
                }, () => {
                    taskcomp.TaskManualFail();
                    CloseWindow();
                },2217);
            },2218);
        }
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }

    public void OnClickSkipButton()
    {
        // The ad id combines the task's achievement id with the current level id.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(taskcomp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    /// <summary>
    /// A watched ad solves the panel as the correct answer does.
    /// </summary>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            isCanClick = false;
            HCUtils.Hide(skip_btn.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(() => 
            {
                taskcomp.CompleteTask(Vector3.zero);
                CloseWindow();
            }), taskcomp.achievementID);
        }
    }
}
