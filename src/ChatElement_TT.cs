/*
 * Exposes the protected OnClickChat as a public ShowChat call; the override only calls the base.
 */
using UnityEngine;

public class ChatElement_TT : ChatElement
{
    protected override void OnClickChat()
    {
        base.OnClickChat();
    }

    public void ShowChat()
    {
        OnClickChat();
    }
}
