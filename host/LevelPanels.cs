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

    /// <summary>The diving pool: its skip button and each slot's high and low jump buttons, wired as in the scene.</summary>
    static void WireTST(TC_Game0_TST_BJ tst)
    {
        OnClick(tst.skipButton.gameObject, tst.OnClickSkipButton, hidden: true);
        for (int i = 0; i < tst.paopaoBtn_high.Length; i++)
        {
            int index = i;
            tst.paopaoBtn_high[i].onClick.AddListener(() => tst.Z_OnClickPaoPaoHigh(index));
            tst.paopaoBtn_low[i].onClick.AddListener(() => tst.Z_OnClickPaoPaoLow(index));
        }
    }

    /// <summary>
    /// The lamp-god questions: three pages of answers (three, two, two), each answer an image with its text, the later
    /// pages hidden; the fail note starts folded away.
    /// </summary>
    static void WireDengShen(TC_Game6_DengShen_DH ds)
    {
        Image[] Page(string name, int count, Button[] buttons, Action<int> click, bool shown)
        {
            Transform page = Ui(name, ds.main.transform).transform;
            page.gameObject.SetActive(shown);
            for (int i = 0; i < count; i++) { int index = i; buttons[i].onClick.AddListener(() => click(index)); }
            return Enumerable.Range(0, count).Select(i => { Image img = Ui<Image>(name + "_answer" + i, page); Txt("txt", img.transform); return img; }).ToArray();
        }
        ds.first_images = Page("first", 3, ds.first_buttons, ds.Z_ClickFirstButton, true);
        ds.second_images = Page("second", 2, ds.second_buttons, ds.Z_ClickSecondButton, false);
        ds.thirdly_images = Page("thirdly", 2, ds.thirdly_buttons, ds.Z_ClickThirdlyButton, false);
        ds.FailTC.transform.localScale = Vector3.zero;
        OnClick(ds.skipButton.gameObject, ds.OnClickSkipButton, hidden: true);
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
        // DH: the hidden-mechanism task of slot 10 has no code of its own; the underground palace pop-up shows its reward
        ["DH"] = world =>
        {
            ATBaseMananger at = UnityEngine.Object.FindObjectOfType<ATBaseMananger>();
            at.baseItems[10] = Task(typeof(AT_TaskBase), 10, "DH", world, new Vector3(12, 0, 0));
            UnityEngine.Object.FindObjectOfType<TC_Game4_3_DiGong_DH>().aT_TaskBase_jgsl = at.baseItems[10];
        },
        // EMS: the places that open the ring (game 0, first tapped to swap the drawing of achievement 6) and the amulet (game 2)
        ["EMS"] = world =>
        {
            Game_EMS game = Add("Game_EMS", world, typeof(Game_EMS)).GetComponent<Game_EMS>();
            game.buttons = new[] { Content("entry_XinJinJieZhi", game.transform, new Vector3(-4.5f, -7, 0)), Content("entry_PingAnFu", game.transform, new Vector3(-1.5f, -7, 0)) };
            game.idxs = new[] { 0, 2 };
            game.AT_6_Gameobjects = new[] { Add("drawing", game.transform), Add("drawing_swapped", game.transform) };
            game.AT_6_Gameobjects[1].SetActive(false);
        },
    };
}
