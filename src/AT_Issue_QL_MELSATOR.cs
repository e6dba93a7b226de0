/*
 * Links the task to game panel 0. entry_btn opens the panel until the task is completed or closed.
 * Starting the task starts tc_comp's game, and getting the task shows the panel's close object.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_QL_MELSATOR : AT_IssueTask
{
    /// <summary>
    /// 点击该按钮，打开大摆件界面
    /// </summary>
    public ElementContent entry_btn;

    public TC_Game0_QuLuo_MELSATOR tc_comp;

    /// <summary>
    /// Set by CompleteTask and CloseTask; once it is set, entry_btn clicks do nothing.
    /// </summary>
    bool isOver;

    public override void InitTask()
    {
        base.InitTask();
        entry_btn.SetL_ClickAction(delegate
        {
            if (isOver)
                return;

            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }

    public override void CloseTask()
    {
        base.CloseTask();
        isOver = true;
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame(this);
    }
    public override void TaskGot()
    {
        base.TaskGot();
        HCUtils.Show(tc_comp.obj_Close);
    }
}
