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

    /// <summary>QuLuo: the 25 notes of the song, the two singers' buttons with their note picture (child 1), off until the song starts.</summary>
    static void QuLuo_MELSATOR(Component c)
    {
        var tc = (TC_Game0_QuLuo_MELSATOR)c;
        for (int i = 0; i < 25; i++) Ui("note" + i, tc.song_parent, typeof(Image));
        Ui("note", tc.mussel_btn.transform, typeof(Image));
        Ui("note", tc.crocodile_btn.transform, typeof(Image));
        tc.mussel_btn.gameObject.SetActive(false);
        tc.crocodile_btn.gameObject.SetActive(false);
    }

    /// <summary>A holder below the task with count hidden children (the marks its finds show in turn).</summary>
    static Transform Holder(Component task, string name, int count)
    {
        Transform holder = Add(name, task.transform).transform;
        Kids(holder, count, typeof(SpriteRenderer));
        for (int i = 0; i < count; i++) holder.GetChild(i).gameObject.SetActive(false);
        return holder;
    }

    /// <summary>SGXR: a flower shows for each find.</summary>
    static void SGXR_MELSATOR(Component c) => ((AT_Issue_SGXR_MELSATOR)c).flower_parent = Holder(c, "flower_parent", ((AT_TaskBase)c).ATelements.Count);

    /// <summary>LJJLH: ten beads to pick up, of the nine types and one of type 1 again, and the nine places the string shows them.</summary>
    static void LJJLH_MELSATOR(Component c)
    {
        var task = (AT_Issue_LJJLH_MELSATOR)c;
        foreach (AT_TaskItem placeholder in task.ATelements) Object.DestroyImmediate(placeholder.gameObject);
        task.ATelements = Enumerable.Range(0, 10).Select(i =>
        {
            var bead = (TaskItem_LJJLH_MELSATOR)Element(typeof(TaskItem_LJJLH_MELSATOR), "bead" + i, c.transform, new Vector3(1.5f, 3 * i + 3, 0));
            bead.type = i % 9 + 1;
            return (AT_TaskItem)bead;
        }).ToList();
        task.bead_parent = Holder(c, "bead_parent", 9);
    }

    /// <summary>BS: its things are the task's to click (they do not talk).</summary>
    static void BS_MELSATOR(Component c)
    {
        foreach (AT_TaskItem item in ((AT_Issue_BS_MELSATOR)c).items) item.isAutoInitChat = false;
    }

    /// <summary>RZZS: the five height choices (clickable) with their labels, shown at the place marker, whose picture is child 0.</summary>
    static void RZZS_MELSATOR(Component c)
    {
        var task = (AT_Issue_RZZS_MELSATOR)c;
        task.option_obj = Add("option_obj", c.transform).transform;
        task.option_obj.localPosition = new Vector3(1.5f, 20, 0);
        task.option_obj.localScale = Vector3.zero;
        task.text_obj = Add("text_obj", c.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            Content("option" + i, task.option_obj, new Vector3(0, i, 0));
            Add("text" + i, task.text_obj, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0, i, 0);
        }
        Kids(task.locationP.transform, 1, typeof(SpriteRenderer));
    }

    /// <summary>ZhanQi: the pieces are off the board until each side draws its three.</summary>
    static void ZhanQi_MELSATOR(Component c)
    {
        var tc = (TC_Game2_ZhanQi_MELSATOR)c;
        foreach (Component piece in tc.ranks_A.Cast<Component>().Concat(tc.ranks_B)) piece.gameObject.SetActive(false);
    }
}
