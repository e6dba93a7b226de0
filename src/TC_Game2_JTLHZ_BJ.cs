using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景泰蓝 第一步 绘制: every line of the pattern is traced; the last one ends the step and the task's
/// character asks for the next one.
/// </summary>
public class TC_Game2_JTLHZ_BJ : TC_GameBase_TapAll_BJ
{
    [Space(20)]
    public Button[] btn_Lines;
    public GameObject[] obj_Lines;
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;

    protected override Button[] Buttons => btn_Lines;
    protected override GameObject[] Shown => obj_Lines;

    protected override void AllTapped()
    {
        aT_IssueTask_JTL_BJ.tcOver[0] = true;
        CloseWindow();
        aT_IssueTask_JTL_BJ.ReShow(0);
    }
}
