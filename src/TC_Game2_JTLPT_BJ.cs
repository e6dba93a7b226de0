using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景泰蓝 第二步 掐丝: every wire is bent onto the pattern; the last one ends the step and the task's
/// character asks for the next one.
/// </summary>
public class TC_Game2_JTLPT_BJ : TC_GameBase_TapAll_BJ
{
    [Space(20)]
    public Button[] btn_Wires;
    public GameObject[] obj_Wires;
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;

    protected override Button[] Buttons => btn_Wires;
    protected override GameObject[] Shown => obj_Wires;

    protected override void AllTapped()
    {
        aT_IssueTask_JTL_BJ.tcOver[1] = true;
        CloseWindow();
        aT_IssueTask_JTL_BJ.ReShow(1);
    }
}
