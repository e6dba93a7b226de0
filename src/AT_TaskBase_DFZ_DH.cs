/*
 * Runs a two-sided climbing task. Each click on the left or right element moves that side's figure
 * one waypoint with a tween and plays its animation. The fourth click on a side hides the figure
 * and counts one arrival in the shared arriveCount. When both sides have arrived, dongkou is
 * hidden and finishElement is shown.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;


public class AT_TaskBase_DFZ_DH : AT_TaskBase
{
    [Space(20)]
    public ElementContent[] _eleContents;
    public Transform[] pathL;
    public Transform[] pathR;
    public Transform bihuL;
    public Transform bihuR;
    public GameObject dongkou;

    public UnityArmatureComponent[] armatures;

    bool isClickAch;

    bool isTimeOut;

    int clickTimesL;
    int clickTimesR;

    /// <summary>
    /// This is incremented once per side, on that side's fourth click. A value of 2 means both
    /// sides have finished.
    /// </summary>
    public int arriveCount;
    void Start()
    {
        _eleContents[0].AddL_ClickAction(()=> {
            ClimbL();
        });
        _eleContents[1].AddL_ClickAction(() =>
        {
            ClimbR();
        });

        // On the level's common callback, everything belonging to this task is hidden if
        // achievement 14 is already complete.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[14])
            {
                HCUtils.Hide(dongkou);
                HCUtils.Hide(bihuL);
                HCUtils.Hide(bihuR);
                HCUtils.Hide(_eleContents[0].gameObject);
                HCUtils.Hide(_eleContents[1].gameObject);
            }
        });
    }

    public override void CloseTask()
    {
        base.CloseTask();
        isTimeOut = true;
    }

    void ClimbL()
    {
        Sequence sequence = DOTween.Sequence();

        clickTimesL++;

        // Clicks 1 to 3 map to pathL indices 0 to 2; for example, the third click moves to
        // pathL[2]. The click element is hidden for the 0.5 s move so the next click can't start
        // an overlapping tween.
        if(clickTimesL <= 3)
        {
            sequence.Insert(0, bihuL.DOMove(pathL[clickTimesL - 1].position, 0.5f));
            armatures[0].animation.Play("newAnimation",1);
            sequence.OnStart(()=> {
                HCUtils.Hide(_eleContents[0].gameObject);
            });
            sequence.OnComplete(()=> {
                HCUtils.Show(_eleContents[0].gameObject);
            });
        }
        // After click 4, further clicks neither move nor count again.
        if(clickTimesL == 4)
        {
            HCUtils.Hide(bihuL);
            arriveCount++;
        }
        // This is checked after every click on either side, so the side that arrives second
        // completes the task.
        if(arriveCount == 2)
        {
            HCUtils.Hide(dongkou);
            finishElement.Show();
        }
    }
    /// <summary>
    /// Mirrors ClimbL, using pathR, armatures[1] and _eleContents[1], and shares arriveCount with
    /// it.
    /// </summary>
    void ClimbR()
    {
        Sequence sequence = DOTween.Sequence();

        clickTimesR++;

        if (clickTimesR <= 3)
        {
            sequence.Insert(0, bihuR.DOMove(pathR[clickTimesR - 1].position, 0.5f));
            armatures[1].animation.Play("newAnimation", 1);
            sequence.OnStart(() => {
                HCUtils.Hide(_eleContents[1].gameObject);
            });
            sequence.OnComplete(() => {
                HCUtils.Show(_eleContents[1].gameObject);
            });
        }

        if (clickTimesR == 4)
        {
            HCUtils.Hide(bihuR);
            arriveCount++;
        }
        if (arriveCount == 2)
        {
            HCUtils.Hide(dongkou);
            finishElement.Show();
        }
    }
}
