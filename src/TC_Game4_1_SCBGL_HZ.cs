/*
 * Drives a panel where a task item flies in a loop along the posTran points. Clicking the trigger
 * element once starts the task and makes the flying item collectable. Collecting it pauses the
 * loop and swaps in the still feitou and the stairs, and ClickStairs then moves on to game panel
 * 5. Start registers a level handler that, when achievement entry 6 is already complete, restores
 * that finished state and clears isCanStart so later openings skip the flight.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class TC_Game4_1_SCBGL_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_TaskBase_SCBGL_HZ aT_TaskBase_SCBGL_HZ;

    public AT_TriggerElement_SCBGL_HZ triggerEle;

    [Header("飞头")]
    public AT_TaskItem taskItem;

    public GameObject feitou;

    public GameObject stairs;

    public Transform[] posTran;

    /// <summary>
    /// DOLocalPath uses all eight entries, so posTran should hold eight points.
    /// </summary>
    private Vector3[] posV3 = new Vector3[8];

    private bool isTrigger = false;

    private DG.Tweening.Tween tween;

    private void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(
            delegate 
            {
                if(MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[6])
                {
                    triggerEle.HideAllMark();
                    triggerEle.Init_Chat(false, "");
                    HCUtils.Show(feitou);
                    HCUtils.Hide(taskItem.gameObject);
                    // While this is false, OpenGameWindow returns right after the base call.
                    isCanStart = false;
                }
            });
    }


    private bool isCanStart = true;

    private bool isOnlyOne = true;
    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);

        if(!isCanStart)
        {
            return;
        }

        // This 0.36 s callback fires after the 0.355 s one below, so on the first opening the
        // tween already exists when Play is called. Later openings resume the tween that
        // CloseWindow paused.
        HCUtils.TimeTween(0.36f, null, delegate 
        {
            HCUtils.Show(taskItem.gameObject);
            tween.Play();
        });

        if(isOnlyOne)
        {
            HCUtils.TimeTween(0.355f, null, delegate
            {
                for (int i = 0; i < posTran.Length; i++)
                {
                    posV3[i] = posTran[i].localPosition;
                }

                MoveFeitou();
            });

            isOnlyOne = false;


            triggerEle.Init_Chat(1,true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1822).Item1);
            triggerEle.ElementContent.AddL_ClickAction(delegate
            {
                // The flag lets the trigger start the task and wire the item's click only once.
                if(!isTrigger)
                {
                    isTrigger = true;
                    triggerEle.TriggerTask();
                    // The collect action is attached only after the trigger click, so the item
                    // cannot be collected before the task starts.
                    taskItem.ElementContent.SetL_ClickAction
                    (
                        delegate 
                        {
                            taskItem.TaskMoveUp(Vector3.zero, false, null);
                            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                            taskItem.ShowEffect();
                            tween.Pause();
                            isCanStart = false;
                            // The 0.27 s wait lets the move-up and the effect run before the item
                            // is hidden.
                            HCUtils.TimeTween(0.27f, null, delegate 
                            {
                                HCUtils.Hide(taskItem.gameObject);
                                HCUtils.Show(feitou);
                                HCUtils.Show(stairs);
                                triggerEle.HideAllMark();
                                triggerEle.Init_Chat(1,true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1823).Item1);
                            });
                        }
                        );
                }
            });
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        HCUtils.Hide(taskItem.gameObject);
        tween.Pause();
    }

    private void MoveFeitou()
    {
        // Loops a linear Catmull-Rom path at four seconds per lap, restarting from the first point
        // without end.
        tween = taskItem.transform.DOLocalPath(posV3, 4f, PathType.CatmullRom, PathMode.Ignore, 10).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void ClickStairs()
    {
        CloseWindow();
        // Panel 5 opens after the 0.35 s delay, and tcIndex records it.
        HCUtils.TimeTween(0.35f, null, delegate 
        { 
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
            aT_TaskBase_SCBGL_HZ.tcIndex = 5;
        });
    }
}
