/*
 * Wires every entry to open the ZX game panel and hands this task to tc_comp. isOver, set on
 * completion or close, makes later entry clicks do nothing, and closing also closes the game
 * window.
 */
using UnityEngine;
//藏香
public class AT_Issue_ZangXiang : AT_IssueTask
{
    public ElementContent[] entrys;
    public TC_Game1_ZX_LS tc_comp;
    bool isOver;
    protected override void InitATItem()
    {
        base.InitATItem();

        for (int i = 0; i < entrys.Length; i++)
        {
            // The lambda reads isOver at click time, so it sees later changes.
            entrys[i].SetL_ClickAction(() => {
                if (isOver)
                {
                    return;
                }
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel((int)E_GamePanelType.Issue_ZX);
            });
        }
        tc_comp.InitTC(this);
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
        tc_comp.CloseWindow();
    }
}
