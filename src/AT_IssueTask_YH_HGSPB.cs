/*
 * Links the task lifecycle to the TC_Game1_YinHua_HGSPB panel. Start hands this task to the panel
 * unless achievement 3 is complete, and wires entry_button to open game panel 1. Starting the task
 * starts the panel game and timing out stops it. isCanCloseWindow is cleared on completion and set
 * again when the task is got.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YH_HGSPB : AT_IssueTask
{
    public ElementContent entry_button;
    public TC_Game1_YinHua_HGSPB tc_comp;
    bool isComplete;
    void Start()
    {
        isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3];
        if (!isComplete) tc_comp.InitData(this);
        entry_button.SetL_ClickAction(() => {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.GameCtrol(true);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        tc_comp.isCanCloseWindow = false;
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tc_comp.GameCtrol(false);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.isCanCloseWindow = true;
    }
}
