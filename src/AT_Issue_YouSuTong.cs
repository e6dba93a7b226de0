/*
 * Wires an entry to open the YST game panel from Unity's Start and hands this task to tc_comp when
 * InitATItem runs; TaskGot lets tc_comp close its window, and CloseTask sets its game state to
 * false.
 */
using UnityEngine;
//游速桶
public class AT_Issue_YouSuTong : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game2_YST_LS tc_comp;
    void Start()
    {
        entry.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel((int)E_GamePanelType.Issue_YST);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame(this);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.iscanCloseWindow=true;
    }

    public override void CloseTask()
    {
        base.CloseTask();
        tc_comp.SetGameState(false);
    }
}
