/*
 * Runs a timed pause challenge. Start begins a 15-to-0 countdown shown through obj_Num, and a
 * curtain fades in after about three seconds and hides the digits. The player must press pause
 * while the timer is between 7 and 8 seconds. A pause in that window completes the task. Any other
 * pause opens the failure window (1404) and then the retry window (1403), whose choices reset the
 * game or fail the task. Letting the countdown run out fails the task outright.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task4_GYHL_TW : AT_IssueTask
{
    public GameObject[] obj_Num;
    public ElementContent ele_Start;
    public ElementContent ele_Pause;
    public Transform pos;
    public SpriteRenderer obj_Mubu;

    public GameObject obj_StartUp;
    public GameObject obj_StartDown;
    public GameObject obj_PauseUp;
    public GameObject obj_PauseDown;

    public GameObject obj_Pingdao;

    /// <summary>
    /// setNum is the digit shown now, and startNum is the remaining time in seconds. They start one
    /// apart, so digit 15 shows until startNum reaches 15.
    /// </summary>
    private int setNum = 15;
    private float startNum = 16f;
    private bool isShowMubu;
    private bool isReduce;
    public override void Awake()
    {
        base.Awake();
        // The curtain is opaque before the task starts, and InitTask makes it transparent.
        obj_Mubu.color = HCUtils.alpha1Color;
        HCUtils.Hide(obj_PauseUp);
        HCUtils.Show(obj_PauseDown);
        HCUtils.Show(obj_StartUp);
        HCUtils.Hide(obj_StartDown);
        HCUtils.Hide(obj_Pingdao);
    }

    public override void InitTask()
    {
        base.InitTask();
        obj_Mubu.color = HCUtils.alpha0Color;
    }

    protected override void ClickTriggerEle()
    {
        // The start action is bound before the base trigger runs, so it is in place when the task
        // begins.
        ele_Start.SetL_ClickAction(StartReduce);
        base.ClickTriggerEle();
    }

    private void Update()
    {
        if (isReduce)
        {
            startNum -= Time.deltaTime;
            // Advances at most one digit per frame. The digit shown is the one after the last
            // whole second passed, so startNum 14.3 shows 14.
            if (startNum <= setNum)
            {
                // The curtain fade starts on the first tick at or below 13 seconds and runs only
                // once per round.
                if(startNum <= 13f && !isShowMubu)
                {
                    isShowMubu = true;
                    obj_Mubu.DOFade(1f, 0.25f);
                }
                HCUtils.Hide(obj_Num[setNum]);
                setNum -= 1;
                // Once digit 0 has been passed, startNum is at or below 0. Counting stops and the
                // round ends.
                if(setNum< 0)
                {
                    isReduce = false;
                    GameEnd();
                    return;
                }
                HCUtils.Show(obj_Num[setNum]);
            }
        }
    }

    void ResetGame()
    {
        setNum = 15;
        startNum = 16f;
        isReduce = false;
        isShowMubu = false;
    }

    void StartReduce()
    {
        HCUtils.Hide(obj_StartUp);
        HCUtils.Show(obj_StartDown);
        HCUtils.Show(obj_PauseUp);

        ele_Pause.SetBoxState(true);
        ele_Pause.SetL_ClickAction(PasueGame);

        ele_Start.SetBoxState(false);

        // The reset must come before obj_Num[setNum] is shown, so digit 15 appears.
        ResetGame();
        HCUtils.Show(obj_Num[setNum]);
        HCUtils.Show(obj_Pingdao);
        isReduce = true;
    }

    void PasueGame()
    {
        isReduce = false;

        obj_Mubu.DOFade(0f, 0.15f);

        ele_Pause.SetBoxState(false);

        HCUtils.Hide(obj_PauseUp);
        HCUtils.Show(obj_PauseDown);
        // The window is startNum from 7 to 8 inclusive, while digit 7 is on screen, about nine
        // seconds after start.
        if(startNum >= 7f && startNum <= 8f)
        {
            CompleteTask(pos.position);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    // The retry path restores the pre-start look and re-enables the start box, so
                    // the player can begin a new round.
                    ResetGame();
                    obj_Mubu.color = HCUtils.alpha0Color;
                    HCUtils.Hide(obj_PauseUp);
                    HCUtils.Show(obj_PauseDown);
                    HCUtils.Show(obj_StartUp);
                    HCUtils.Hide(obj_StartDown);
                    HCUtils.Hide(obj_Pingdao);
                    ele_Start.SetBoxState(true);
                    foreach(var obj in obj_Num)
                    {
                        HCUtils.Hide(obj);
                    }
                    HCUtils.Hide(obj_Pingdao);
                }, () => 
                {
                    // Declining a retry fails the task and hides the countdown.
                    TaskManualFail();
                    foreach (var obj in obj_Num)
                    {
                        HCUtils.Hide(obj);
                    }
                    HCUtils.Hide(obj_Pingdao);
                }, 1403, achievementID);
            }, 1404, achievementID);
        }
    }

    /// <summary>
    /// Runs when the countdown passes 0 with no pause. It fails the task and disables both start
    /// and pause.
    /// </summary>
    void GameEnd()
    {
        Debug.Log("游戏结束!");
        TaskManualFail();

        ele_Pause.SetBoxState(false);
        ele_Start.SetBoxState(false);

        obj_Mubu.DOFade(0f, 0.15f);
        HCUtils.Hide(obj_Pingdao);
        HCUtils.Hide(obj_PauseUp);
        HCUtils.Show(obj_PauseDown);
    }
}
