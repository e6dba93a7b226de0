using UnityEngine;
using UnityEngine.UI;

/// <summary>LN's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>
    /// The ordering pop-up: each piece a button that picks it (the scene's click), the pieces shifted one place
    /// from their order, and the sure button that judges the order.
    /// </summary>
    static void ZSH_LN(Component c)
    {
        var panel = (TC_Game2_ZSH_LN)c;
        for (int i = 0; i < panel.aT_TaskItem_ZSH_LN.Length; i++)
        {
            AT_TaskItem_ZSH_LN piece = panel.aT_TaskItem_ZSH_LN[i];
            piece.index = (i + 1) % panel.aT_TaskItem_ZSH_LN.Length;
            Have(piece, typeof(Image), typeof(Button));
            piece.GetComponent<Button>().onClick.AddListener(() => panel.Z_ClickBtn(piece));
        }
        Btn("btn_Sure", panel.main.transform).onClick.AddListener(panel.IsGameOver);
    }
}
