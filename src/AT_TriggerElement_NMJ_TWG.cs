/*
 * Runs the base chat setup, then hides mianju whenever it is called without setting a chat string.
 */
using UnityEngine;
using DG.Tweening;

public class AT_TriggerElement_NMJ_TWG : AT_TriggerElement
{
    public GameObject mianju;
    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        base.Init_Chat(setChatstr, _chatStr);
        if (!setChatstr)
        {
            HCUtils.Hide(mianju);
        }
    }
}
