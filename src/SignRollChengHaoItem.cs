/*
 * Shows one of two objects, locked or unlocked, and hides the other.
 */
using UnityEngine;

public class SignRollChengHaoItem : MonoBehaviour
{
    public GameObject obj_Unlock;
    public GameObject obj_Lock;

    public void SetLockState(bool isLock)
    {
        if (isLock)
        {
            HCUtils.Hide(obj_Unlock);
            HCUtils.Show(obj_Lock);
        }
        else
        {
            HCUtils.Show(obj_Unlock);
            HCUtils.Hide(obj_Lock);
        }
    }
}
