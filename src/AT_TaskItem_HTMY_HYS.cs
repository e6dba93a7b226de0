using UnityEngine;

/// <summary>
/// The key's owner: its line is shown on demand as the tree is shaken.
/// </summary>
public class AT_TaskItem_HTMY_HYS : AT_TaskItem
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
