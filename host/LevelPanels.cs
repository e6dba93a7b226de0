using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game ids of mini-game pop-ups whose id is not the number in their name: the id is the pop-up's place
/// under the level's SceneGamePanelMananger, which the tasks open by number (DH counts from TC_Game1 = 0,
/// its three TC_Game4_ parts are 3, 4, 5; BJ's three cloisonné steps are 2, 3, 4 and SYRTG 6; GD's are Game0..2).
/// </summary>
public static partial class Builders
{
    static readonly Dictionary<string, int> GamePanelIds = new Dictionary<string, int>
    {
        ["TC_Game1_ZhangPeng1_DH"] = 0, ["TC_Game2_ZhangPeng2_DH"] = 1, ["TC_Game3_ShiKu_DH"] = 2, ["TC_Game4_1_PinTu_DH"] = 3,
        ["TC_Game4_2_FengShaTa_DH"] = 4, ["TC_Game4_3_DiGong_DH"] = 5, ["TC_Game5_ShenFanGouXiang_DH"] = 6, ["TC_Game6_DengShen_DH"] = 7,
        ["TC_Game2_JTLHZ_BJ"] = 2, ["TC_Game2_JTLPT_BJ"] = 3, ["TC_Game2_JTLDL_BJ"] = 4, ["TC_Game4_SYRTG_BJ"] = 6,
        ["Game0_JQMD_GD"] = 0, ["Game1_DWQJD_GD"] = 1, ["Game2_WYJMX_GD"] = 2,
    };

    /// <summary>A pop-up's button object, with the Button and Image it needs, calling the handler the scene wires (a skip button
    /// that the pop-up shows once its task is taken starts hidden).</summary>
    static void OnClick(GameObject go, UnityEngine.Events.UnityAction handler, bool hidden = false)
    {
        Have(go.transform, typeof(Image), typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(handler);
        go.SetActive(!hidden);
    }

    /// <summary>A clickable object beside a task whose scene event opens a mini-game pop-up (no code of the task does).</summary>
    static void PanelEntry(Component task, string name, int gameID)
    {
        ElementContent entry = Content(name, task.transform, new Vector3(1.5f, 3, 0));
        entry.clickEvent = new UnityEngine.Events.UnityEvent();
        entry.clickEvent.AddListener(() => MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(gameID));
    }

    /// <summary>Scene parts of a level that no task or manager field names, placed after its tasks.</summary>
    static readonly Dictionary<string, Action<Transform>> LevelParts = new Dictionary<string, Action<Transform>>
    {
        ["DH"] = world => { DHHiddenTask(world); DHGuideSpecials(world); },
        ["EMS"] = EMSPlaces,
        ["LN"] = Door_LN,
        ["WELVORIO"] = Doors_WELVORIO,
        ["SD"] = SDParts,
        ["SY"] = SYTask12,
    };
}
