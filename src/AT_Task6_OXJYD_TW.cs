using UnityEngine;

/// <summary>
/// Ordering board: each of the tasks that feed it puts its marker in its own slot once collected.
/// </summary>
public class AT_Task6_OXJYD_TW : AT_TaskBase
{
    public GameObject[] obj_ATs;

    public void ShowAT(int slot)
    {
        HCUtils.Show(obj_ATs[slot]);
    }
}
