using UnityEngine;

/// <summary>
/// Panel 1 of the SJGL task: the task's items are found inside it, and take clicks only while the
/// game is on. It cannot be closed between completing the task and collecting it.
/// </summary>
public class Game1_SJGL_Control_TW : BaseGamePanel
{
    [Space(20)]
    public AT_Task1_SJGL_TW aT_Task1_SJGL_TW;
    public bool isGameOver;
    public bool isCanCLose = true;

    public override void InitPanel()
    {
        SetItemClickState(!isGameOver);
    }

    public override void CloseWindow()
    {
        if (!isCanCLose) return;
        SetItemClickState(false);
        base.CloseWindow();
    }

    //找到的物品不再可点
    public void SetItemClickState(bool state)
    {
        for (int i = 0; i < aT_Task1_SJGL_TW.ATelements.Count; i++)
        {
            if (aT_Task1_SJGL_TW.ATelements[i].MainObj.activeSelf)
            {
                aT_Task1_SJGL_TW.ATelements[i].ElementContent.SetBoxState(state);
            }
        }
    }
}
