/*
 * Wires a task to its mini-game controller. Clicking ele_SJGL opens game panel 1. The task's
 * trigger, timeout, completion and got events set the controller's game-over and can-close flags.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AT_Task1_SJGL_TW : AT_IssueTask
{
    public ElementContent ele_SJGL;
    public Game1_SJGL_Control_TW gameTC;

    public override void Awake()
    {
        base.Awake();
        ele_SJGL.SetL_ClickAction(EnterScene);
    }

    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        // Triggering makes the game items clickable and marks the game as running.
        gameTC.SetItemClickState(true);
        gameTC.isGameOver = false;
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        gameTC.isGameOver = true;
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        gameTC.isGameOver = true;
        // After completion the controller's isCanCLose flag is cleared, and TaskGot sets it again.
        gameTC.isCanCLose = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        gameTC.isCanCLose = true;
    }

    void EnterScene()
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
    }
}
