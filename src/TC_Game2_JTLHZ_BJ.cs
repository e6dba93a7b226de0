using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景泰蓝 第一步 绘制: every line of the pattern is traced; the last one ends the step and the task's
/// character asks for the next one.
/// </summary>
public class TC_Game2_JTLHZ_BJ : BaseGamePanel
{
    [Space(20)]
    public Button[] btn_Lines;
    public GameObject[] obj_Lines;
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;
    [HideInInspector]
    public bool isInOpen;
    int clickCount = 0;

    void Start()
    {
        for (int i = 0; i < btn_Lines.Length; i++)
        {
            int index = i;
            obj_Lines[i].Hide();
            btn_Lines[i].onClick.AddListener(() => { ClickLine(index); });
        }
    }

    void ClickLine(int index)
    {
        btn_Lines[index].interactable = false;
        obj_Lines[index].Show();
        clickCount++;
        if (clickCount == btn_Lines.Length)
        {
            aT_IssueTask_JTL_BJ.tcOver[0] = true;
            CloseWindow();
            aT_IssueTask_JTL_BJ.ReShow(0);
        }
    }

    public override void OpenGameWindow(System.Action action)
    {
        isInOpen = true;
        base.OpenGameWindow(action);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
    }
}
