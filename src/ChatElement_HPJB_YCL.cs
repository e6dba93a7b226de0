/*
 * Runs the base chat Start only when aTBaseMananger.isAcieveFinish[13] is set.
 */
using UnityEngine;

public class ChatElement_HPJB_YCL : ChatElement
{
    public ATBaseMananger aTBaseMananger;

    public override void Start()
    {
        if (aTBaseMananger.isAcieveFinish[13])
        {
            base.Start();
        }
    }
}
