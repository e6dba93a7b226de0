using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An EMS pop-up of parts: once its task is taken, each part is set in its place; the last one completes the task,
/// and the window stays open until the reward is taken.
/// </summary>
public abstract class TC_GameBase_Parts_EMS : BaseGamePanel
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

    protected void StartParts(AT_IssueTask comp)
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
