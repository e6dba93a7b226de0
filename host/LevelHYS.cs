using UnityEngine;

/// <summary>HYS's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>The tree of the key task shakes on its click (the scene's click event); the key's owner has a line.</summary>
    static void HTMY_HYS(Component c)
    {
        var task = (AT_IssueTask_HTMY_HYS)c;
        task.ATelements[0].chatStr = NpcLine;
        task.xrz.clickEvent = new UnityEngine.Events.UnityEvent();
        task.xrz.clickEvent.AddListener(task.ClickXRZ);
    }
}
