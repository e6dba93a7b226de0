/*
 * Exposes the protected OnClickChat as a public call so other code can trigger this item's chat.
 */
using UnityEngine;

public class AT_TaskItem_TT : AT_TaskItem
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
