using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新金戒指玩法: once the task is taken, each part of the ring is set in its place; the last one
/// completes the task, and the window stays open until the reward is taken.
/// </summary>
public class TC_Game0_XinJinJieZhi_EMS : BaseGamePanel
{
    public Button[] btn_Parts;
    public GameObject[] obj_Parts;

    public bool isCanCloseWindow = true;

    AT_IssueTask taskComp;

    int collectCount;

    private void Start()
    {
        for (int i = 0; i < btn_Parts.Length; i++)
        {
            HCUtils.Hide(obj_Parts[i]);
            btn_Parts[i].interactable = false;
        }
    }

    public void StartTask(AT_IssueTask_XJJZ_EMS comp)
    {
        taskComp = comp;
        collectCount = 0;
        for (int i = 0; i < btn_Parts.Length; i++)
        {
            btn_Parts[i].onClick.RemoveAllListeners();
            var idx = i;
            btn_Parts[i].onClick.AddListener(() =>
            {
                Click_Part(idx);
            });
            btn_Parts[i].interactable = true;
        }
    }

    void Click_Part(int idx)
    {
        btn_Parts[idx].interactable = false;
        HCUtils.Show(obj_Parts[idx]);
        collectCount++;
        if (collectCount >= btn_Parts.Length)
        {
            taskComp.CompleteTask();
        }
    }

    public override void CloseWindow()
    {
        if (!isCanCloseWindow)
        {
            return;
        }
        base.CloseWindow();
    }
}
