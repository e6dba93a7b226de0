/*
 * Drives the purchasing and warehouse screens by clicking scene paths, then checks the on-screen
 * text and the save held by the DataManager singleton. Each test builds a save with
 * LaunchPurchasing or LaunchWith, opens a window from the economy area and acts on it. SendTrip
 * and FinishTrip chain the staff picker and the free speed-up, so later tests can start from a
 * sent or finished trip on DH's card. Save and Trip are read again on every use, so they show the
 * state after each click or relaunch. Each test ends with NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Purchasing trips and the warehouse, from the hall's economy area.</summary>
public class PurchasingTests : GameTest
{
    /// <summary>
    /// Read through the singleton on each use, so a relaunch that replaces the save is picked up.
    /// </summary>
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    /// <summary>
    /// The purchasing entry for city id 0, looked up by its index rather than assumed to be first
    /// in the list.
    /// </summary>
    static CityPurchasingData Trip => Save.PurchasingDataAsset.CityPurchasingDatas[Save.PurchasingDataAsset.GetCityIDIndex(0)];
    /// <summary>
    /// Tests that expect a path to be gone check StandIn.Find against null instead of calling this.
    /// </summary>
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Prefix under the first city card; with only DH unlocked, this is DH's card.
    /// </summary>
    const string Card = "PurchasingCityModule(Clone)/";
    const string Picker = "PuschasingStaffService/main/";

    /// <summary>A save where purchasing is open: city SY played once, DH explored to a third with two
    /// specialties found, and the given staff heads recruited.</summary>
    void LaunchPurchasing(int staff, Action<LocalSaveStruct> more = null) => LaunchWith(s =>
    {
        s.StatisticsDataAsset.AddPlayerJoinCityCount(1);
        LevelData dh = s.LevelDataAsset.GetLevelDataForID(0);
        // Five of fifteen souvenirs found: the third of DH that the summary refers to.
        dh.SouvenirIsGet = Enumerable.Range(0, 15).Select(i => i < 5).ToList();
        // Specialties 0 and 1 found; the tests sum DH's trip goods over exactly these two ids.
        dh.AlreadyCollectedSpecialProductsIDs.AddRange(new[] { 0, 1 });
        // Person ids 0 to staff − 1. Sent staff leave this list: with 7 recruited and 5 sent, {5,
        // 6} remain.
        s.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs.AddRange(Enumerable.Range(0, staff));
        // Runs after the defaults, so a test can override any of them.
        more?.Invoke(s);
    });

    /// <summary>
    /// Every purchasing test needs a save loaded by LaunchPurchasing or LaunchWith before calling
    /// this.
    /// </summary>
    void OpenPurchasing()
    {
        Click("_btn_EnterEconomicArea");
        Click("EconomicArea/btn_Purchasing", 1);
    }

    /// <summary>Sends the staff of the one-click add from DH's card.</summary>
    void SendTrip()
    {
        // One-click add fills one slot per recruited person, up to five, so two recruited means
        // two sent and 2 × 2 = 4 goods.
        Click(Card + "btn_Purchasing");
        Click(Picker + "btn_OneClickAdd");
        Click(Picker + "btn_Confirm", 1);
    }

    [Fact]
    public void ATripTakesTheChosenStaffUpToTheSlotsAndWithoutStaffTheTipSaysSo()
    {
        LaunchPurchasing(7);
        OpenPurchasing();
        Click(Card + "btn_Purchasing");
        // With staff recruited, the link to recruitment is not shown.
        Assert.Null(StandIn.Find(Picker + "gotoRecruitment"));
        // Confirming with no staff chosen must refuse with the choose-staff tip and send nothing.
        Click(Picker + "btn_Confirm");
        Assert.Equal("请先选择派遣的员工", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));

        // One chosen person predicts two goods, the per-person yield checked again below: 5 sent
        // gives 10.
        Click(Picker + "staffs/StaffItem(Clone)");
        Assert.Contains("预计收获：2件货物", TextOf("PuschasingStaffService/_purchasingInfo"));
        Click(Picker + "btn_OneClickAdd");
        // Seven are recruited, but one-click add fills only the five slots.
        Assert.Equal(5, Enumerable.Range(0, 5).Count(i => StandIn.Find(Picker + $"slots/slot{i}/_staffshowSp") != null));
        // Child 5 is the sixth listed person; picking them while every slot is taken must give the
        // slots-full tip.
        Assert.True(StandIn.Click(Find(Picker + "staffs").transform.GetChild(5).gameObject));
        StandIn.Run(0.1f);
        Assert.Equal("派遣位已满", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Click(Picker + "btn_Confirm", 1);

        Assert.Equal(PurchasingCityState.Speeding, Trip.CityState);
        Assert.Equal(5, Trip.CityPurchasingPersonCount);
        Assert.Equal(10, Trip.CityPurchasingGetCount);
        // Ids 0 to 4 went on the trip and left the recruited list; only 5 and 6 remain.
        Assert.Equal(new[] { 5, 6 }, Save.RecuitmentDataAssetNew.AlreadyRecruitedPersonIDs);
        // The countdown shows one second under ten minutes, so a trip lasts 600 s.
        Assert.Equal("00:09:59", TextOf(Card + "_timeTex"));
        Assert.Null(StandIn.Find("PuschasingStaffService/main"));
        NoErrors();
    }

    [Fact]
    public void WithNobodyRecruitedThePickerLeadsToRecruitment()
    {
        LaunchPurchasing(0);
        OpenPurchasing();
        Click(Card + "btn_Purchasing");
        // With nobody recruited, one-click add has no one to add and shows the no-staff tip; the
        // recruitment link appears instead.
        Click(Picker + "btn_OneClickAdd", 0.1f);
        Assert.Equal("没有可派遣的员工", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Click(Picker + "gotoRecruitment/btn_GotoRecruitment", 1);
        // Following the link closes the purchasing window and opens the recruitment window.
        Assert.Null(StandIn.Find("PurchasingWindow(Clone)/main"));
        Assert.NotNull(StandIn.Find("RecruitmentWindow(Clone)/main/_showObj"));
        NoErrors();
    }

    [Fact]
    public void TheFirstSpeedUpIsFreeAndEndsTheCountdown()
    {
        LaunchPurchasing(2);
        OpenPurchasing();
        SendTrip();
        // No ad badge is on the speed-up button while the first speed-up is unused.
        Assert.Null(StandIn.Find(Card + "btn_Accelerate/adTv"));
        Click(Card + "btn_Accelerate");
        Assert.Equal(PurchasingCityState.Completed, Trip.CityState);
        // The flag is now spent, so the next speed-up needs an ad, as the next test checks.
        Assert.False(Save.PurchasingDataAsset.IsFirstUseAddSpeed);
        Assert.Equal("已完成，收获4件货物", TextOf(Card + "_timeTex"));
        NoErrors();
    }

    [Fact]
    public void ALaterSpeedUpTakesAWatchedAd()
    {
        // Starting with the free speed-up spent puts the ad badge on the button, which the next
        // Find requires.
        LaunchPurchasing(2, s => s.PurchasingDataAsset.IsFirstUseAddSpeed = false);
        OpenPurchasing();
        SendTrip();
        Find(Card + "btn_Accelerate/adTv");
        // An ad closed early must leave the trip running; only a fully watched ad completes it.
        AdSdk.AdNetwork.CloseEarly = true;
        Click(Card + "btn_Accelerate");
        Assert.Equal(PurchasingCityState.Speeding, Trip.CityState);
        AdSdk.AdNetwork.CloseEarly = false;
        Click(Card + "btn_Accelerate");
        Assert.Equal(PurchasingCityState.Completed, Trip.CityState);
        NoErrors();
    }

    /// <summary>Sends two staff from DH's card and takes the free speed-up, so the trip is finished.</summary>
    void FinishTrip()
    {
        SendTrip();
        // The free speed-up, which needs IsFirstUseAddSpeed still true in the save.
        Click(Card + "btn_Accelerate");
    }

    [Fact]
    public void AFinishedTripsGoodsGoIntoTheWarehouseAndWithNoneFinishedTheTipSaysSo()
    {
        LaunchPurchasing(2);
        OpenPurchasing();
        // Before any trip finishes, one-click receipt refuses with the nothing-finished tip.
        Click("PurchasingWindow(Clone)/main/_openObj/btn_OneClick", 0.1f);
        Assert.Equal("还没有完成代购的城市", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));

        FinishTrip();
        // Receiving from the card opens the same receipt window that one-click uses.
        Click(Card + "btn_Receipt");
        Transform row = Find("OneClickReceiptWindow/main/rows/CityWoodsItem(Clone)").transform;
        Assert.Equal("DH", row.Find("cityName").GetComponent<Text>().text);
        // The counts are summed over the row's _itemcount texts, because the four goods can be
        // split between specialties 0 and 1.
        Assert.Equal(4, row.GetComponentsInChildren<Text>().Where(t => t.name == "_itemcount").Sum(t => int.Parse(t.text)));
        Click("OneClickReceiptWindow/main/btn_Confirm", 0.1f);
        Assert.Equal("收货成功", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        // Four goods go into an empty warehouse of 50.
        Assert.Equal(4, Save.WareHourseDataAsset.WarehourseUseCount());
        Assert.Equal(4, Save.WareHourseDataAsset.GetItemCount(0) + Save.WareHourseDataAsset.GetItemCount(1));
        StandIn.Run(1);
        Assert.Equal("仓库容量：4/50", TextOf("PurchasingWindow(Clone)/_sliderinfo"));
        // Collecting returns the city to UnLock, ready for a new trip.
        Assert.Equal(PurchasingCityState.UnLock, Trip.CityState);
        Assert.NotNull(StandIn.Find(Card + "btn_Purchasing"));
        Assert.Null(StandIn.Find("OneClickReceiptWindow/main"));
        NoErrors();
    }

    [Fact]
    public void GoodsThatDoNotFitAreOfferedTheOverflowWindowFreeOnceThenByAd()
    {
        // With 47 of 50 places taken and four staff sent, the trip yields 8 goods: 3 fit and 5
        // overflow.
        LaunchPurchasing(4, s => s.WareHourseDataAsset.ADDItemsSingle(7, 47));
        OpenPurchasing();
        FinishTrip();
        Click("PurchasingWindow(Clone)/main/_openObj/btn_OneClick");
        Click("OneClickReceiptWindow/main/btn_Confirm");
        // After the receipt the warehouse is exactly full; the 5 extra goods wait in the overflow
        // window.
        Assert.Equal(50, Save.WareHourseDataAsset.WarehourseUseCount());
        // No ad badge is shown on the first stuff-in.
        Assert.Null(StandIn.Find("InsufficientBackpackWindow/main/btn_StuffIn/adTv"));
        Click("InsufficientBackpackWindow/main/btn_StuffIn", 1);
        // Stuffing in stores all 5 beyond the capacity: 47 + 8 = 55.
        Assert.Equal(55, Save.WareHourseDataAsset.WarehourseUseCount());
        Assert.False(Save.PurchasingDataAsset.IsFirstStuffIn);
        Assert.Equal(PurchasingCityState.UnLock, Trip.CityState);
        Assert.Null(StandIn.Find("InsufficientBackpackWindow/main"));
        Assert.Null(StandIn.Find("OneClickReceiptWindow/main"));
        NoErrors();
    }

    [Fact]
    public void ALaterOverflowIsStoredAfterAWatchedAd()
    {
        // The same overflow, but with the free stuff-in already spent.
        LaunchPurchasing(4, s => { s.WareHourseDataAsset.ADDItemsSingle(7, 47); s.PurchasingDataAsset.IsFirstStuffIn = false; });
        OpenPurchasing();
        FinishTrip();
        Click(Card + "btn_Receipt");
        Click("OneClickReceiptWindow/main/btn_Confirm");
        // The ad badge must be present now.
        Find("InsufficientBackpackWindow/main/btn_StuffIn/adTv");
        Click("InsufficientBackpackWindow/main/btn_StuffIn", 1);
        Assert.Equal(55, Save.WareHourseDataAsset.WarehourseUseCount());
        // Exactly one ad was shown, for the stuff-in.
        Assert.Equal(1, AdSdk.AdNetwork.ShownCount);
        NoErrors();
    }

    [Fact]
    public void OneClickCollectsEveryFinishedCity()
    {
        LaunchPurchasing(4, s =>
        {
            // Unlocks city 1 (SY) with five souvenirs and specialty 9, so a second card appears on
            // page 0.
            s.HallDataAsset.AlreadyUnlockCitysIDs.Add(1);
            LevelData sy = s.LevelDataAsset.GetLevelDataForID(1);
            sy.SouvenirIsGet = Enumerable.Range(0, 15).Select(i => i < 5).ToList();
            sy.AlreadyCollectedSpecialProductsIDs.Add(9);
        });
        OpenPurchasing();
        Transform page = Find("PurchasingWindow(Clone)/main/_openObj/CityPages/PageScroll/content/page0").transform;
        Assert.Equal(2, page.childCount);
        foreach (Transform card in page)
        {
            // One person per city, the first listed, so each trip yields 2 goods.
            Assert.True(StandIn.Click(card.Find("btn_Purchasing").gameObject));
            StandIn.Run(0.5f);
            Assert.True(StandIn.Click(Find(Picker + "staffs").transform.GetChild(0).gameObject));
            StandIn.Run(0.1f);
            Click(Picker + "btn_Confirm", 1);
        }
        // Card names the first card, so only it gets the free speed-up; the other trip finishes
        // through the 600 s tick.
        Click(Card + "btn_Accelerate");
        StandIn.Tick(600);
        StandIn.Run(0.1f);
        Click("PurchasingWindow(Clone)/main/_openObj/btn_OneClick");
        // One receipt row per finished city.
        Assert.Equal(2, Find("OneClickReceiptWindow/main/rows").transform.childCount);
        Click("OneClickReceiptWindow/main/btn_Confirm");
        // DH's 2 goods go to ids 0 and 1, and SY's 2 go to id 9.
        Assert.Equal(2, Save.WareHourseDataAsset.GetItemCount(0) + Save.WareHourseDataAsset.GetItemCount(1));
        Assert.Equal(2, Save.WareHourseDataAsset.GetItemCount(9));
        Assert.All(Save.PurchasingDataAsset.CityPurchasingDatas, d => Assert.Equal(PurchasingCityState.UnLock, d.CityState));
        NoErrors();
    }

    [Fact]
    public void ATripWhoseTimePassedWhileTheGameWasClosedIsFinished()
    {
        LaunchPurchasing(2);
        OpenPurchasing();
        SendTrip();
        StandIn.Quit();
        Restart();
        // Moving the trip's stamp 601 s earlier, past the 600 s trip, stands for time spent
        // closed; opening the window must find the trip completed.
        LaunchWith(s => s.PurchasingDataAsset.CityPurchasingDatas[0].CityTimeStamp -= 601);
        OpenPurchasing();
        Assert.Equal(PurchasingCityState.Completed, Trip.CityState);
        Assert.Equal("已完成，收获4件货物", TextOf(Card + "_timeTex"));
        NoErrors();
    }

    const string Ware = "WareHourseWindow(Clone)/main/";

    void OpenWarehouse()
    {
        Click("_btn_EnterEconomicArea");
        Click("EconomicArea/btn_WareHouse", 1);
    }

    [Fact]
    public void TheWarehouseShowsItsGoodsByPageAndTheirInfo()
    {
        LaunchWith(s =>
        {
            s.WareHourseDataAsset.ADDItemsSingle(3, 5);
            s.WareHourseDataAsset.ADDItemsSingle(12, 2);
            // 5 + 2 + ten singles = 17 goods in 12 stacks: ten fill the first page and two go on
            // the second.
            for (int id = 20; id < 30; id++) s.WareHourseDataAsset.ADDItemsSingle(id, 1);
        });
        OpenWarehouse();
        Assert.Equal("仓库容量：17/50", TextOf("WareHourseWindow(Clone)/_countRatio"));
        // The cloned button switches to the second page, where slot1 holds one of the singles and
        // slot2 is empty.
        Click(Ware + "Pages/pageButtons/pageButton0(Clone)");
        Assert.Null(StandIn.Find(Ware + "Pages/page0"));
        Assert.Equal("1", TextOf(Ware + "Pages/page0(Clone)/slot1/_woodSp/_woodCountTex"));
        Assert.Null(StandIn.Find(Ware + "Pages/page0(Clone)/slot2/_woodSp"));
        Click(Ware + "Pages/pageButtons/pageButton0");
        Assert.Equal("5", TextOf(Ware + "Pages/page0/slot0/_woodSp/_woodCountTex"));
        Assert.Equal("2", TextOf(Ware + "Pages/page0/slot1/_woodSp/_woodCountTex"));
        // The first stack is selected on opening, so the info panel shows its count.
        Assert.Equal("x5", TextOf("WareHourseWindow(Clone)/_WoodInfo/_woodCountTex"));
        Click(Ware + "Pages/page0/slot1/_selectButton");
        Assert.Equal("x2", TextOf("WareHourseWindow(Clone)/_WoodInfo/_woodCountTex"));
        // With eight specialties per city, id 12 is city 1's relative id 4, shown here counting
        // from one.
        Assert.Contains("SY特产5", TextOf("WareHourseWindow(Clone)/_WoodInfo/_woodInfoTex"));
        // The selection has moved off slot 0.
        Assert.Null(StandIn.Find(Ware + "Pages/page0/slot0/_selectImg"));
        NoErrors();
    }

    [Fact]
    public void UpgradingRaisesTheCapacityForItsCostAndIsRefusedWithoutTheGold()
    {
        // 1500 gold covers the first upgrade's 1K but not the second's 3K.
        LaunchWith(s => s.PlayerDataAsset.GoldCount = 1500);
        OpenWarehouse();
        Click(Ware + "btn_Level");
        Assert.Equal("是否花费金币升级仓库：1K", TextOf("TipsWindow(Clone)/_mainContent"));
        Click("TipsWindow(Clone)/main/btn_Confirm", 0.1f);
        Assert.Equal("仓库升级成功", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Equal(1, Save.WareHourseDataAsset.WarehourseLevel);
        // Level 1 doubles the capacity from 50 to 100, and 1500 − 1000 = 500 gold is left.
        Assert.Equal(100, Save.WareHourseDataAsset.WarehourseCount);
        Assert.Equal(500, Save.PlayerDataAsset.GoldCount);
        StandIn.Run(1.6f);  // the tip is gone before the next one
        Assert.Equal("仓库容量：0/100", TextOf("WareHourseWindow(Clone)/_countRatio"));

        Click(Ware + "btn_Level");
        Assert.Equal("是否花费金币升级仓库：3K", TextOf("TipsWindow(Clone)/_mainContent"));
        Click("TipsWindow(Clone)/main/btn_Confirm", 0.1f);
        Assert.Equal("金币不足！", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Equal(1, Save.WareHourseDataAsset.WarehourseLevel);
        // A refused upgrade changes neither the level nor the gold.
        Assert.Equal(500, Save.PlayerDataAsset.GoldCount);

        // Level 4 with a capacity of 800 is the top level.
        LaunchWith(s => { s.WareHourseDataAsset.WarehourseLevel = 4; s.WareHourseDataAsset.WarehourseCount = 800; });
        OpenWarehouse();
        Assert.Equal("已满级", TextOf("WareHourseWindow(Clone)/_nextLevelInfo"));
        Click(Ware + "btn_Level", 0.1f);
        Assert.Equal("仓库已升到最高级", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        NoErrors();
    }

    [Fact]
    public void SellingAfterItsConfirmAndAdPaysForTheGoodsNoOrderNeeds()
    {
        // Five of id 40, which no order needs.
        LaunchWith(s => s.WareHourseDataAsset.ADDItemsSingle(40, 5));
        OpenWarehouse();
        Click(Ware + "btn_OneKeySell");
        Assert.Equal("观看广告，出售订单不需要的全部货物？", TextOf("TipsWindow(Clone)/_mainContent"));
        // In this dialog, Cancel is the button that plays the ad and sells; the next asserts check
        // the sale.
        Click("TipsWindow(Clone)/main/btn_Cancel", 1);
        Assert.Equal(0, Save.WareHourseDataAsset.GetItemCount(40));
        // The five goods sell for 225 gold.
        Assert.Equal(225, Save.PlayerDataAsset.GoldCount);
        Assert.Null(StandIn.Find(Ware + "Pages/page0/slot0/_woodSp"));
        Assert.StartsWith("出售获得金币：+225", TextOf("TipsWindow(Clone)/_mainContent"));
        // A second dialog reports the gold and is dismissed with Confirm.
        Click("TipsWindow(Clone)/main/btn_Confirm", 1);
        Assert.Equal("225", TextOf(Ware + "goldValue"));

        // With the goods sold, another sell finds nothing and shows the tip.
        Click(Ware + "btn_OneKeySell", 0.1f);
        Assert.Equal("没有可以出售的货物", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        NoErrors();
    }
}
