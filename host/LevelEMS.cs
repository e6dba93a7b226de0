using UnityEngine;

/// <summary>The EMS scene's parts that its tasks use beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>The places that open the ring (game 0, first tapped to swap the drawing of achievement 6) and the amulet (game 2).</summary>
    static void EMSPlaces(Transform world)
    {
        Game_EMS game = Add("Game_EMS", world, typeof(Game_EMS)).GetComponent<Game_EMS>();
        game.buttons = new[] { Content("entry_XinJinJieZhi", game.transform, new Vector3(-4.5f, -7, 0)), Content("entry_PingAnFu", game.transform, new Vector3(-1.5f, -7, 0)) };
        game.idxs = new[] { 0, 2 };
        game.AT_6_Gameobjects = new[] { Add("drawing", game.transform), Add("drawing_swapped", game.transform) };
        game.AT_6_Gameobjects[1].SetActive(false);
    }

    /// <summary>A lamp per item, each with its lit picture as second child.</summary>
    static void LHDLamps(AT_IssueTask_LHD_EMS lhd)
    {
        lhd.lights = Child("lights", lhd.transform, new Vector3(1.5f, 0, 0)).transform;
        Kids(lhd.lights, lhd.ATelements.Count);
        foreach (Transform lamp in lhd.lights) Kids(lamp, 2, typeof(SpriteRenderer));
    }
}
