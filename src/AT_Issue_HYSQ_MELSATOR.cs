/*
 * Makes the riverGod transform visible when other code calls ShowRiverGod.
 */
using UnityEngine;
using DG.Tweening;

public class AT_Issue_HYSQ_MELSATOR : AT_IssueTask
{
    /// <summary>
    /// 河神
    /// </summary>
    public Transform riverGod;

    public void ShowRiverGod()
    {
        HCUtils.Show(riverGod);
    }
}
