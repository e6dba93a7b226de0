using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景泰蓝 第二步 掐丝: every wire is bent onto the pattern; the last one ends the step and the task's
/// character asks for the next one.
/// </summary>
public class TC_Game2_JTLPT_BJ : BaseGamePanel
{
    [Space(20)]
    public Button[] btn_Wires;
    public GameObject[] obj_Wires;
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;
    [HideInInspector]
    public bool isInOpen;
    int clickCount = 0;

    void Start()
    {
        for (int i = 0; i < btn_Wires.Length; i++)
        {
            int index = i;
            obj_Wires[i].Hide();
            btn_Wires[i].onClick.AddListener(() => { ClickWire(index); });
        }
    }

    void ClickWire(int index)
    {
        btn_Wires[index].interactable = false;
        obj_Wires[index].Show();
        clickCount++;
        if (clickCount == btn_Wires.Length)
        {
            aT_IssueTask_JTL_BJ.tcOver[1] = true;
            CloseWindow();
            aT_IssueTask_JTL_BJ.ReShow(1);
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
