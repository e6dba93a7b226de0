/*
 * After the base click handling, stops the clicked element's AT_TaskItem_MZWW_HGSPB show/hide
 * loop; any exception is swallowed by the empty catch.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MZWW_HGSPB : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        try
        {
            ATelements[clickItemIndex].GetComponent<AT_TaskItem_MZWW_HGSPB>().KillAnimation();
        }
        catch { }
    }
}
