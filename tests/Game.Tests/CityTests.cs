/*
 * Drives the city choose area through full game starts and checks what the player sees and what
 * lands in the save. Each test sets up its save with LaunchWith, which starts once, edits the save
 * and starts again, so every card is built from the edited data. The test then presses buttons
 * through StandIn, runs the simulated clock forward, and reads card fields, on-screen texts and
 * the save. Card, TextOf and Press are the shared helpers, and Card looks the card up again on
 * every call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The choose area: city cards, unlocking, the reward box, downloads, the stage preview and entering a city.</summary>
public class CityTests : GameTest
{
    /// <summary>
    /// Looks up the card through the current HallRoomService singleton on each call, so after a
    /// restart it returns the new run's card and never a card from the run that was quit.
    /// </summary>
    static LevleModuelService Card(int city) => MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices[city];
    static string TextOf(GameObject go) => go.GetComponent<Text>().text;

    /// <summary>
    /// Fails at once if the click did not land, so a later assertion never fails for the wrong
    /// reason, then runs the given seconds of game time so the click's effects show.
    /// </summary>
    static void Press(Button button, float seconds = 1)
    {
        Assert.True(StandIn.Click(button.gameObject), button.name + " took no click");
        StandIn.Run(seconds);
    }

    [Fact]
    public void EachCityCardShowsItsLockStateNameAndExploration()
    {
        // Fifteen souvenir flags with the first six set give 6 / 15 = 0.4, which the card shows as
        // "40%" below.
        LaunchWith(s => s.LevelDataAsset.GetLevelDataForID(0).SouvenirIsGet = Enumerable.Range(0, 15).Select(i => i < 6).ToList());
        Assert.Equal(25, MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices.Count);
        Assert.Equal(LevleModuleState.Unlock, Card(0)._levleModuleState);
        Assert.Equal("DH", Card(0)._titleName.text);
        Assert.Equal("40%", Card(0)._explorratio.text);
        Assert.Equal(LevleModuleState.Lock, Card(1)._levleModuleState);
        Assert.Equal("SY", Card(1)._unlockTitleName.text);
        Assert.Equal("1K", Card(1)._unlockImageValue.text);
        // City 2's unlock button stays disabled while city 1 is still locked; the unlock test
        // below sees it turn on once city 1 opens.
        Assert.False(Card(2)._unlockButton.interactable);
        NoErrors();
    }

    [Fact]
    public void UnlockingACitySpendsItsCostAndWithoutGoldTheTipSaysSo()
    {
        // The default save cannot pay city 1's cost, so the press shows the not-enough-gold tip
        // and the card stays locked.
        Launch();
        Press(Card(1)._unlockButton);
        Assert.Equal("金币不足！", TextOf(Find("TipsPopUpsWindow(Clone)/main/_infoContent")));
        Assert.Equal(LevleModuleState.Lock, Card(1)._levleModuleState);

        // With 1500 gold the cost of 1K (1000) can be paid, which leaves the 500 checked below.
        LaunchWith(s => s.PlayerDataAsset.GoldCount = 1500);
        Press(Card(1)._unlockButton);
        Assert.StartsWith("解锁该城市需要花费金币：1K", TextOf(Find("TipsWindow(Clone)/_mainContent")));
        Click("TipsWindow(Clone)/main/btn_Confirm");
        Assert.Equal(LevleModuleState.Unlock, Card(1)._levleModuleState);
        Assert.Contains(1, Save.HallDataAsset.AlreadyUnlockCitysIDs);
        Assert.Equal(500, Save.PlayerDataAsset.GoldCount);
        Assert.True(Card(2)._unlockButton.interactable);
        NoErrors();
    }

    [Fact]
    public void AFullyExploredCityOpensItsRewardBoxAndPaysItOnce()
    {
        // With every souvenir of city 0 collected the card offers its reward box.
        LaunchWith(s => s.LevelDataAsset.GetLevelDataForID(0).SetAllSouGetState(true));
        Assert.True(Card(0).IsCanGetReward());
        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        Press(Card(0)._getRewardButton);
        // The two seconds let the reward window close before the check that it is gone.
        Press(Find("GetRewardWindow(Clone)/main/_getRewardButton").GetComponent<Button>(), 2);
        // After the payout gold is 500, stamina rises by 5 and the box is marked received, so it
        // cannot pay a second time.
        Assert.Equal(500, Save.PlayerDataAsset.GoldCount);
        Assert.Equal(stamina + 5, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Equal(RewardBoxState.Receive, Save.LevelDataAsset.GetLevelDataForID(0).BoxState);
        Assert.Null(StandIn.Find("GetRewardWindow(Clone)/main"));
        NoErrors();
    }

    [Fact]
    public void CityContentNotYetLocalIsDownloadedWithItsBarAndTheNextTapOpensThePreview()
    {
        // Four 500-byte parts under SY in the content-server folder stand for city 1's content,
        // which the first tap must copy into the save folder's cache.
        Directory.CreateDirectory(Path.Combine(ContentDir, "SY"));
        for (int i = 0; i < 4; i++) File.WriteAllBytes(Path.Combine(ContentDir, "SY", $"part{i}"), new byte[500]);
        LaunchWith(s => s.HallDataAsset.AlreadyUnlockCitysIDs.Add(1));
        // Only 0.1 seconds pass, so the download bar is caught while it is still showing.
        Press(Card(1)._clickButton, 0.1f);
        Assert.True(Card(1)._DownLoader._downLoadSliderObj.activeInHierarchy);
        StandIn.Run(1);
        // part3 is the last part written, so when it exists in the cache every part has been
        // copied.
        Assert.True(File.Exists(Path.Combine(SaveDir, "cache", "SY", "part3")));
        Assert.False(Card(1)._DownLoader._downLoadSliderObj.activeInHierarchy);
        // The tap that starts a download does not open the preview; only the next tap does.
        Assert.Null(StandIn.Find("LevelChooseWindow(Clone)/main"));
        Press(Card(1)._clickButton, 0.2f);
        Assert.Equal("SY", TextOf(Find("LevelChooseWindow(Clone)/main/_titleName")));

        // After going back, another city's card opens the preview with that city's own title.
        Click("LevelChooseWindow(Clone)/main/btn_Back");
        Press(Card(0)._clickButton, 0.2f);
        Assert.Equal("DH", TextOf(Find("LevelChooseWindow(Clone)/main/_titleName")));
        NoErrors();
    }

    [Fact]
    public void ThePreviewShowsTheCityGoodsAndEnteringTakesOneStamina()
    {
        // Marks special product 2 of city 0 as collected before the preview is built.
        LaunchWith(s => s.LevelDataAsset.GetLevelDataForID(0).AlreadyCollectedSpecialProductsIDs.Add(2));
        Press(Card(0)._clickButton);
        Assert.Equal("DH特产1", TextOf(Find("LevelChooseWindow(Clone)/main/special0/txt_title")));
        Assert.Equal("DH纪念品1", TextOf(Find("LevelChooseWindow(Clone)/main/souvenir0/txt_title")));
        Click("LevelChooseWindow(Clone)/main/special0/btn");
        Assert.Equal("DH特产1", TextOf(Find("CollectInfoTC_Hall/main/txt_Title")));
        Click("CollectInfoTC_Hall/main/obj_Close");
        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        // Entering loads the DH scene within 0.1 seconds, takes one stamina and records city 0 as
        // the city entered.
        Click("LevelChooseWindow(Clone)/main/btn_Enter", 0.1f);
        Assert.Equal("DH", SceneManager.GetActiveScene().name);
        Assert.Equal(stamina - 1, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Equal(0, Save.HallDataAsset.CurEnterCityID);
    }

    [Fact]
    public void WithNoStaminaOrANearlyFullWarehouseThePromptShowsInstead()
    {
        // With zero stamina the enter button shows the not-enough-stamina tip and the player stays
        // in the Hall scene.
        LaunchWith(s => s.PlayerDataAsset.PhysicalStrengthCount = 0);
        Press(Card(0)._clickButton);
        Click("LevelChooseWindow(Clone)/main/btn_Enter");
        Assert.Equal("体力不足！", TextOf(Find("TipsPopUpsWindow(Clone)/main/_infoContent")));
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);

        // Stamina is enough here, and 45 units of item 0 in the warehouse make the warehouse
        // prompt appear instead; confirming it still loads the city.
        LaunchWith(s => { s.PlayerDataAsset.PhysicalStrengthCount = 5; s.WareHourseDataAsset.ADDItemsSingle(0, 45); });
        Press(Card(0)._clickButton);
        Click("LevelChooseWindow(Clone)/main/btn_Enter");
        Assert.NotNull(StandIn.Find("WarehourseNoSpace/main/_buttonComfirm"));
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        Click("WarehourseNoSpace/main/_buttonComfirm", 0.1f);
        Assert.Equal("DH", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PreviewInfoCardsShowLockedAndUnlockedGoods()
    {
        // Sets souvenir index 3, which the preview lists as souvenir3 and whose card shows the
        // fourth souvenir's name.
        LaunchWith(s => s.LevelDataAsset.GetLevelDataForID(0).SouvenirIsGet[3] = true);
        Press(Card(0)._clickButton);
        Click("LevelChooseWindow(Clone)/main/souvenir3/btn");
        Assert.Equal("DH纪念品4", TextOf(Find("SouInfoTC_Hall/main/txt_SouName")));
        Assert.Equal("价值：" + 200, TextOf(Find("SouInfoTC_Hall/main/txt_GoldCount")));
        Click("SouInfoTC_Hall/main/obj_Close");
        Click("LevelChooseWindow(Clone)/main/special1/btn");
        // The card for special1 draws its image at alpha 0.2, compared to three decimal places.
        Assert.Equal(0.2f, Find("CollectInfoTC_Hall").GetComponent<CollectInfoTC_Hall>().img_Collect_Normal.color.a, 3);
        NoErrors();
    }
}
