/*
 * Exposes ShowItem so other code can show one task element by its index.
 */
using UnityEngine;

public class AT_IssueTask_LS_HGSPB : AT_IssueTask
{
    public void ShowItem(int idx)
    {
        HCUtils.Show(ATelements[idx].transform);
    }
}
