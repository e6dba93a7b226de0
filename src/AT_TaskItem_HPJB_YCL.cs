/*
 * Exposes the protected OnClickChat publicly and holds a clickIndex.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_HPJB_YCL : AT_TaskItem
{
    [Space(20)]
    public int clickIndex;


    public void ShowChat()
    {
        OnClickChat();
    }
}
