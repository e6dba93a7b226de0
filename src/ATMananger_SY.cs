/*
 * After the base task setup, hides base items 4 and 14 unless achievement slot 12 is already
 * finished.
 */
using UnityEngine;

public class ATMananger_SY : ATBaseMananger
{
    public override void InitTask()
    {
        base.InitTask();
        if (!isAcieveFinish[12])
        {
            HCUtils.Hide(baseItems[4].gameObject);
            HCUtils.Hide(baseItems[14].gameObject);
        }
    }
}
