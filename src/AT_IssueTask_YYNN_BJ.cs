/*
 * After the base click handling, this also moves up the aT_TaskItems entry with the same index and
 * shows its effect when effects are enabled.
 */
using RedScarf.UGUI;
using UnityEngine;

public class AT_IssueTask_YYNN_BJ : AT_IssueTask
{
    [Space(20)]
    public AT_TaskItem[] aT_TaskItems;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        aT_TaskItems[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect) aT_TaskItems[clickItemIndex].ShowEffect();
    }
}
