/*
 * Drives three UI flows through GameObjects found by path and checks the results in the saved
 * data, the active scene and the StandIn log. Restart followed by Launch starts the game again, so
 * a test can check what a second start reads back from its save. Launch(1) is used for a start
 * that shows the privacy window. Each flow is judged by what lands in LocalSaveStruct and by shown
 * texts, with helpers that read that struct, a Text by path and the active scene's name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings window of the hall, the privacy consent of the launch, and the cheat panel of the test scene.</summary>
public class SettingsTests : GameTest
{
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void TheSettingsWindowSetsVolumesShowsIdsRefusesCodesAndQuits()
    {
        Launch();
        Click("btn_Setting");
        AudioSource[] audio = MonoSingleton<GameConfig>.Instance.GetComponents<AudioSource>();
        Find("SettingWindow/main/_volumeSlider").GetComponent<Slider>().value = 0.3f;
        Find("SettingWindow/main/_soundSlider").GetComponent<Slider>().value = 0.6f;
        // Setting the sliders directly changes the volumes of the first and second AudioSource on
        // GameConfig, in that order.
        Assert.Equal((0.3f, 0.6f), (audio[0].volume, audio[1].volume));

        Assert.Equal("版本号：1.0.0", TextOf("_gameVersion"));
        Assert.Equal(MonoSingleton<GameConfig>.Instance.GetGameInfo().GetUUID(), TextOf("_playerID"));
        Click("_didButton");
        Assert.Equal("DeviceID:\n" + SystemInfo.deviceUniqueIdentifier, TextOf("_didInfo"));

        // The gold count is recorded first, so the test can check that a refused code leaves it
        // unchanged.
        int gold = Save.PlayerDataAsset.GoldCount;
        Find("_InputField").GetComponent<InputField>().text = "VIP888";
        Click("_RedemptionCodeButton");
        Assert.Equal("兑换码无效", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Equal(gold, Save.PlayerDataAsset.GoldCount);

        Click("privacyBtn");
        // The privacy button is only checked for a logged OpenURL call.
        Assert.Contains(StandIn.Log, l => l.StartsWith("OpenURL"));

        // the data holds one language: the second toggle asks for language 1, which falls back to 0
        Click("toggle1");
        Assert.False(Find("toggle0").GetComponent<Toggle>().isOn);
        Assert.Equal(0, MonoSingleton<CFGMananger>.Instance.GetNowLanguageID());
        // This error is expected, so the test does not end with NoErrors.
        Assert.Equal("Error: 没有找到对应的语言ID:1使用默认语言", StandIn.Errors.Single());

        Assert.False(StandIn.HasQuit);
        Click("_quitGameButton");
        Assert.True(StandIn.HasQuit);
        Restart();
        Launch();
        // The volumes set before quitting are read back from HallDataAsset after a fresh start.
        Assert.Equal((0.3f, 0.6f), (Save.HallDataAsset.VolumeSize, Save.HallDataAsset.SoundSize));
    }

    [Fact]
    public void AFirstStartGoesOnOnlyAfterTheTermsAreReadAndConfirmed()
    {
        // Deleting PlayerPrefs makes the launch show the privacy window, as on a first start.
        PlayerPrefs.DeleteAll();
        Launch(1);
        Click("PrivacyTC/main/btn_Back");
        Assert.True(StandIn.HasQuit);

        Restart();
        Launch(1);
        // Going back still quits, even after the terms are scrolled through.
        Assert.True(StandIn.Drag(Find("PrivacyTC/main/scroll"), new Vector2(0, 3000)));
        Click("PrivacyTC/main/btn_Back");
        Assert.True(StandIn.HasQuit);

        Restart();
        Launch(1);
        Assert.Equal("Loading", Scene);
        // Before consent, the resource check has not started and the scene is still Loading.
        Assert.DoesNotContain(StandIn.Log, l => l.Contains("开始监测资源"));
        Click("PrivacyTC/main/btn_Sure");
        // Confirming without scrolling shows the hint at full alpha and does not leave Loading.
        Assert.Equal(1, Find("PrivacyTC/main/hint").GetComponent<CanvasGroup>().alpha);
        StandIn.Run(1);
        Assert.Equal("Loading", Scene);
        Assert.True(StandIn.Drag(Find("PrivacyTC/main/scroll"), new Vector2(0, 3000)));
        // Once the terms have been scrolled through, confirming loads Hall.
        Click("PrivacyTC/main/btn_Sure", 2);
        Assert.Equal("Hall", Scene);

        StandIn.Quit();
        Restart();
        // On the next plain launch the saved consent leads straight to Hall.
        Launch();
        Assert.Equal("Hall", Scene);
        NoErrors();
    }

    static void Type(string field, string text) => Find("Cheat/" + field).GetComponent<InputField>().text = text;
    static string Tip => TextOf("TipsFc(Clone)/main/img/txt");

    [Fact]
    public void TheCheatPanelChangesWhatEachButtonNames()
    {
        Launch();
        Click("btn_Setting");
        Click("btn_CheatGame");
        Assert.Equal("test", Scene);

        Type("inputGold", "500");
        Click("Z1_BtnCLick_GoldCHnage", 1.5f);
        Assert.Equal((500, "修改金币为500"), (Save.PlayerDataAsset.GoldCount, Tip));
        // The second field adds to the current gold rather than replacing it: 500 plus −100 gives
        // 400.
        Type("input_changeGlod", "-100");
        Click("Z7_ChangeGold", 1.5f);
        Assert.Equal((400, "修改-100,修改后金币为400"), (Save.PlayerDataAsset.GoldCount, Tip));
        Type("input_Stre", "7");
        Click("Z2_BtnCLick_StreChange", 1.5f);
        Assert.Equal((7, "修改体力为7"), (Save.PlayerDataAsset.PhysicalStrengthCount, Tip));

        Type("input_Sou", "17");
        // The toggle is switched before pressing, and the assertions expect input 17 to set
        // souvenir 2 of level 1.
        Click("Cheat/toggle");
        Click("Z3_ChangeSouSingle", 1.5f);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(1).SouvenirIsGet[2]);
        Assert.Equal("设置city:1,souID:2的纪念品获得状态为True", Tip);
        Type("input_SouCity", "2");
        Click("Cheat/toggleCity");
        Click("Z4_ChangeSouCity", 1.5f);
        Assert.All(Save.LevelDataAsset.GetLevelDataForID(2).SouvenirIsGet, Assert.True);
        Assert.Equal("设置关卡:2的所有纪念品状态为True", Tip);

        // Stock is read first because the button adds to the count already held.
        int stock = Save.WareHourseDataAsset.GetItemCount(3);
        Type("input_CollectID", "3");
        Type("input_CollectCount", "4");
        Click("Z5_AddCollectCount", 1.5f);
        Assert.Equal((stock + 4, "增加特产品 ID:3,个数4"), (Save.WareHourseDataAsset.GetItemCount(3), Tip));
        // The ad count is set to 3 first, so the refresh has a non-zero count to reset.
        Save.PersistenceDataAsset.SetTodaySeeAdCount(3);
        Click("Z6_FlashAdCOunt", 1.5f);
        Assert.Equal((0, "刷新广告次数成功，刷新前前次数3,现在次数0"), (Save.PersistenceDataAsset.GetTodaySeeAdCount(), Tip));

        Click("Z_GoTOteTest");
        Assert.Equal("test", Scene);
        // Re-entering the test scene clears the gold input.
        Assert.Equal("", Find("Cheat/inputGold").GetComponent<InputField>().text);
        Click("Z0_BackHome", 1);
        Assert.Equal("Hall", Scene);
        // The 400 set through the cheat panel is what the hall shows.
        Assert.Equal("400", TextOf("PlayerInfo/_goldCount"));
        NoErrors();
    }
}
