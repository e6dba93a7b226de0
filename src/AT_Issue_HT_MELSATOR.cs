/*
 * Ties a task to game panel 3. An entry element opens the panel until the task is closed or got.
 * Starting the task starts the panel's game, and closing or getting the task closes the panel
 * window or lets it be closed.
 */
using UnityEngine;

public class AT_Issue_HT_MELSATOR : AT_IssueTask
{
    bool isOver;

    public TC_Game3_HeTu_MELSATOR tc_comp;

    public ElementContent HT_Entry;

    public override void InitTask()
    {
        base.InitTask();
        HT_Entry.SetL_ClickAction(delegate
        {
            if (isOver)
                return;

            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGameStart(this);
    }

    public override void CloseTask()
    {
        base.CloseTask();
        tc_comp.CloseWindow();
        isOver = true;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.isCanCloseWindow = true;
        isOver = true;
    }
}
