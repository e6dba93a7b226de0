/*
 * Links this task to a TC_Game2_TaoTieTuHai_NMG: the button opens game panel 2, InitTask hands the
 * task over, InitATItem starts the game, and TaskGot lets its window close.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_TTTH_NMG : AT_IssueTask
{
    public TC_Game2_TaoTieTuHai_NMG tc_comp;
    public ElementContent button;

    private void Start()
    {
        button.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    public override void InitTask()
    {
        base.InitTask();
        tc_comp.InitData(this);
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame();
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.isCanCloseWindow = true;
    }
}
