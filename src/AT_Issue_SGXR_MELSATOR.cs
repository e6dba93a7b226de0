/*
 * Shows one more child of flower_parent, in child order, for each item collected after the base
 * handling runs.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_SGXR_MELSATOR : AT_IssueTask
{
    public Transform flower_parent;

    int collect_total;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        HCUtils.Show(flower_parent.GetChild(collect_total));
        collect_total++;
    }
}
