using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SYRTG 玩法: opened from the task's element once the task is taken; every piece tapped into
/// place wins, the last one completes the task.
/// </summary>
public class TC_Game4_SYRTG_BJ : BaseGamePanel
{
    [Space(20)]
    public Button[] btn_Items;
    public GameObject[] obj_Done;
    public AT_IssueTask_SYRTG_BJ aT_IssueTask_SYRTG_BJ;
    [HideInInspector]
    public bool isInOpen;
    int clickCount = 0;

    void Start()
    {
        for (int i = 0; i < btn_Items.Length; i++)
        {
            int index = i;
            obj_Done[i].Hide();
            btn_Items[i].onClick.AddListener(() => { ClickItem(index); });
        }
    }

    void ClickItem(int index)
    {
        btn_Items[index].interactable = false;
        obj_Done[index].Show();
        clickCount++;
        if (clickCount == btn_Items.Length)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                aT_IssueTask_SYRTG_BJ.CompleteTask(Vector3.zero);
                CloseWindow();
            }, aT_IssueTask_SYRTG_BJ.achievementID);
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
