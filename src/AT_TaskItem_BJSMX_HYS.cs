using UnityEngine;

/// <summary>
/// The horn owner: its first chat after the task is taken also lets the lost horn be clicked.
/// </summary>
public class AT_TaskItem_BJSMX_HYS : AT_TaskItem
{
    private ElementContent ec;
    [HideInInspector]
    public bool isTrigger;
    private bool isOne;

    public void ChangeDialogAndSetBox(ElementContent box)
    {
        ec = box;
    }

    protected override void OnClickChat()
    {
        if (!isOne && isTrigger)
        {
            isOne = true;
            ec.SetBoxState(true);
        }
        base.OnClickChat();
    }
}
