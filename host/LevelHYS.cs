using UnityEngine;
using UnityEngine.UI;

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

    /// <summary>The picture task's pieces (items 2 to 6) lie on layers 2 to 6, the reverse of their solved order.</summary>
    static void TBE_HYS(Component c)
    {
        var task = (AT_IssueTask_TBE_HYS)c;
        for (int i = 2; i < 7; i++) task.ATelements[i].ElementContent.SprteR.sortingOrder = i;
    }

    /// <summary>The picture task's skip button stands on the level's screen, outside the pop-up it belongs to; hidden until the task is taken.</summary>
    static void TBEPanel_HYS(Component c)
    {
        Button skip = ((TC_Game4_TBE_HYS)c).skipButton;
        skip.transform.SetParent(c.transform, false);
        skip.gameObject.SetActive(false);
    }
}
