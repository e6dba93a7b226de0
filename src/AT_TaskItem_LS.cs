/*
 * Clears the item's chat right after the base Start runs.
 */
using UnityEngine;

public class AT_TaskItem_LS : AT_TaskItem
{
    public override void Start() 
    {
        base.Start();

        Init_Chat(false, "");
    }
}
