using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景泰蓝 第三步 点蓝: each cell is filled with its colour, picked first; a wrong colour fails the
/// task, the last right one completes it.
/// </summary>
public class TC_Game2_JTLDL_BJ : TC_GameBase_BJ
{
    [Space(20)]
    [Header("颜色")]
    public Button[] btn_Colors;
    [Header("格子")]
    public Button[] btn_Cells;
    public GameObject[] obj_Cells;
    [Header("每个格子的颜色")]
    public int[] cellColors;
    public AT_IssueTask_JTL_BJ aT_IssueTask_JTL_BJ;
    int nowColor = -1;
    int clickCount = 0;
    bool isGameOver;

    void Start()
    {
        for (int i = 0; i < btn_Colors.Length; i++)
        {
            int index = i;
            btn_Colors[i].onClick.AddListener(() => { nowColor = index; });
        }
        for (int i = 0; i < btn_Cells.Length; i++)
        {
            int index = i;
            obj_Cells[i].Hide();
            btn_Cells[i].onClick.AddListener(() => { ClickCell(index); });
        }
    }

    void ClickCell(int index)
    {
        if (isGameOver || nowColor < 0) return;
        if (nowColor != cellColors[index])
        {
            GameFail();
            return;
        }
        btn_Cells[index].interactable = false;
        obj_Cells[index].Show();
        clickCount++;
        if (clickCount == btn_Cells.Length)
        {
            isGameOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                aT_IssueTask_JTL_BJ.CompleteTask(Vector3.zero);
                CloseWindow();
            }, aT_IssueTask_JTL_BJ.achievementID);
        }
    }

    /// <summary>
    /// A wrong colour, or the time is up while the panel is open: the task fails and the panel closes.
    /// </summary>
    public void GameFail()
    {
        isGameOver = true;
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            if (!aT_IssueTask_JTL_BJ.taskIsFail)
            {
                aT_IssueTask_JTL_BJ.TaskManualFail();
            }
            if (isInOpen)
            {
                CloseWindow();
            }
        }, "", aT_IssueTask_JTL_BJ.achievementID);
    }
}
