using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>MELSATOR (city 16): what its pop-ups find in the level's scene beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>HeTu: four wall patterns to turn (each a button), over the 9 × 9 grid of cells they light.</summary>
    static void HeTu_MELSATOR(Component c)
    {
        var tc = (TC_Game3_HeTu_MELSATOR)c;
        for (int i = 0; i < 4; i++) Btn("pattern" + i, tc.wall_patterns);
        for (int i = 0; i < 81; i++)
        {
            Game3_Block_Item_MELSATOR cell = Ui<Game3_Block_Item_MELSATOR>("cell" + i, tc.content);
            Have(cell, typeof(Image));
            cell.sps = Sprites("cell", 5).ToList();
            cell.gameObject.SetActive(false);
        }
    }

    /// <summary>LongJiao: the 7 × 6 grid of cells (a button each, with its light as child 0).</summary>
    static void LongJiao_MELSATOR(Component c)
    {
        var tc = (TC_Game4_LongJiao_MELSATOR)c;
        for (int i = 0; i < 42; i++)
        {
            Game4_Item_MELSATOR cell = Btn("cell" + i, tc.btn_parent).gameObject.AddComponent<Game4_Item_MELSATOR>();
            cell.btn_sps = Sprites("horn", 5).ToList();
            cell.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>QuLuo: the 25 notes of the song, the two singers' buttons with their note picture (child 1).</summary>
    static void QuLuo_MELSATOR(Component c)
    {
        var tc = (TC_Game0_QuLuo_MELSATOR)c;
        for (int i = 0; i < 25; i++) Ui("note" + i, tc.song_parent, typeof(Image));
        Ui("note", tc.mussel_btn.transform, typeof(Image));
        Ui("note", tc.crocodile_btn.transform, typeof(Image));
    }
}
