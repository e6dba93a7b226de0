/*
 * Wires a clickable entry to open the Issue_FoXiangShouBan game panel and hands this task to
 * tc_comp through InitTC; completion turns the entry's box off, and a timeout also closes the game
 * window first.
 */
using UnityEngine;
//佛香手办
public class AT_Issue_FoXiangShouBan : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game0_FXSB_LS tc_comp;

    protected override void InitATItem()
    {
        base.InitATItem();
        entry.SetBoxState(true);
        entry.SetL_ClickAction(() => {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel((int)E_GamePanelType.Issue_FoXiangShouBan);
        });
        tc_comp.InitTC(this);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        entry.SetBoxState(false);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tc_comp.CloseWindow();
        entry.SetBoxState(false);
    }
}
