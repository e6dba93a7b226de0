/*
 * Drives the order board of the economy area through the hall UI and checks the save and the board
 * together. The save reached through Save must agree with what the board shows. OpenWith launches
 * once, edits the save, then restarts and launches again so that the board opens on the edited
 * save. The tests cover claiming orders singly and all at once, the ad-paid double payout and
 * refresh, the thumbs-up meter and the wanted-goods info. The last group checks narrower rules: a
 * refresh draws fresh ids under a per-id cap, shared goods count once, and a locked city only
 * shows a tip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The order board of the economy area: opening, completing, claiming, refreshing, the thumbs-up meter and goods info.</summary>
public class OrderTests : GameTest
{
    /// <summary>
    /// The live local save. Ids is its list of order ids in board order.
    /// </summary>
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static OrderWindow Board => HallRoomBuilder.instance.GetOrderWindow();
    static List<int> Ids => Save.OrderDataAsset.OrdersIDs;
    /// <summary>
    /// Reads an order's _orderLevel from the loaded order config.
    /// </summary>
    static int LevelOf(int orderId) => MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allOrderCfgs[orderId]._orderLevel;
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    /// <summary>Starts once, changes the save, starts again on it and opens the board from the hall.</summary>
    void OpenWith(Action<LocalSaveStruct> change, float seconds = 1.5f)
    {
        Launch();
        // The change is applied to the live save between the two launches.
        change(Save);
        // Quitting and restarting makes the second launch start from the changed save.
        StandIn.Quit();
        Restart();
        Launch();
        Click("_btn_EnterEconomicArea");
        Click("btn_Order", seconds);
    }

    /// <summary>The card showing the board's order at the given place.</summary>
    static OrderWindowItem Card(int index) => Board._orderWindowItems.First(c => c.gameObject.activeInHierarchy && c._curItemIndex == index);

    static void Press(Button button, float seconds)
    {
        // Fails the test if the click did not land, then runs the given seconds.
        Assert.True(StandIn.Click(button.gameObject));
        StandIn.Run(seconds);
    }

    // The default save's board is orders 1,0,0,2,3,4,5,4,3,2; order 1 wants two of specialty 1, order 5 three of specialty 5.

    [Fact]
    public void OpeningTheBoardAddsOrdersOfThePlayersLevelSortedWithTheWarehouseBarAndRedDotAndReopeningOrRestartingKeepsThem()
    {
        OpenWith(s =>
        {
            s.HallDataAsset.AlreadyUnlockCitysIDs.AddRange(new[] { 1, 2 });
            s.OrderDataAsset.GETCurFingerCountLevle = 1;  // thumbs-up level 1: twelve slots
            s.WareHourseDataAsset.ADDItemsSingle(5, 3);
        }, 3);
        // At thumbs-up level 1 the board holds 12 orders, 10 of level 0 and 2 of levels 1 to 3.
        Assert.Equal(12, Ids.Count);
        Assert.Equal(2, Ids.Count(id => LevelOf(id) >= 1 && LevelOf(id) <= 3));
        Assert.Equal(10, Ids.Count(id => LevelOf(id) == 0));
        // The warehouse holds three of specialty 5, enough for order 5, so it is completed and
        // sorted to the front. No other order is completed, which gives "1/12".
        Assert.Equal(5, Ids[0]);
        Assert.True(Board._ordersInProgress[0].IsCompleted);
        Assert.DoesNotContain(Board._ordersInProgress.Skip(1), o => o.IsCompleted);
        Assert.Equal("1/12", Board._sliderInfo.text);
        Assert.True(Board._redpoint.activeSelf);
        Assert.Equal("仓库容量：3/50", Board._WareHourseShow._sliderinfo.text);

        // Snapshots the ids and heads so they can be compared after reopening and after a restart.
        List<int> ids = Ids.ToList(), heads = Save.OrderDataAsset.OrdersHeadIDs.ToList();
        Click("OrderWindow(Clone)/main/btn_Back");
        Click("btn_Order", 1);
        Assert.Equal(ids, Ids);
        Assert.Equal(heads, Save.OrderDataAsset.OrdersHeadIDs);
        Assert.Equal(12, Board._ordersInProgress.Count);

        StandIn.Quit();
        Restart();
        Launch();
        Click("_btn_EnterEconomicArea");
        Click("btn_Order", 1);
        Assert.Equal(ids, Ids);
        Assert.Equal(ids, Board._ordersInProgress.Select(o => o._itemID));
        NoErrors();
    }

    [Fact]
    public void CompletingAnOrderTakesItsGoodsAndPaysDoubleByAdAndGoLeadsToTheCityOfMissingGoods()
    {
        // Two of specialty 1 complete order 1. FirstDoubleGoldFree is false, so doubling goes
        // through an ad.
        OpenWith(s => { s.WareHourseDataAsset.ADDItemsSingle(1, 2); s.OrderDataAsset.FirstDoubleGoldFree = false; });
        OrderWindowItemData order = Board._ordersInProgress[0];
        Assert.Equal(1, order._itemID);
        Press(Card(0)._completeButton, 0.5f);
        Click("btn_Double", 3);
        Assert.Equal(1, AdSdk.AdNetwork.ShownCount);
        // The ad was shown once and the fee is paid twice. The two goods are used up, and the
        // board drops from its default 10 orders to 10 by drawing a replacement.
        Assert.Equal(order._orderFee * 2, Save.PlayerDataAsset.GoldCount);
        Assert.Equal(0, Save.WareHourseDataAsset.GetItemCount(1));
        Assert.Equal(10, Ids.Count);
        Assert.DoesNotContain(order, Board._ordersInProgress);

        // Picks an unfinished order of type 0 and level 0. The test expects its info to name city
        // DH, and its button leads to the choose-area page with DH's specialty.
        OrderWindowItem card = Card(Board._ordersInProgress.FindIndex(o => o._orderType == 0 && !o.IsCompleted && LevelOf(o._itemID) == 0));
        Assert.Equal("- - DH - -", card._orderInfoSingle.text);
        Press(card._unCompleteButton, 1.5f);
        Assert.Equal(HallRoomCurPage.ChooseArea, Save.HallDataAsset.HallRoomCurPage);
        Assert.Equal("DH特产1", TextOf("LevelChooseWindow(Clone)/main/special0/txt_title"));
        NoErrors();
    }

    [Fact]
    public void ClaimAllPaysEveryCompletedOrderAtOnceAndTipsWhenNoneIsCompleted()
    {
        OpenWith(s => { s.WareHourseDataAsset.ADDItemsSingle(1, 2); s.WareHourseDataAsset.ADDItemsSingle(5, 3); });
        // Orders 1 and 5 are both completed here, and claiming all pays exactly their summed fees.
        int fees = Board._ordersInProgress.Where(o => o.IsCompleted).Sum(o => o._orderFee);
        Assert.Equal(2, Board._ordersInProgress.Count(o => o.IsCompleted));
        Click("btn_GetAllOrders");
        Assert.Equal("共2个订单", TextOf("OrderGetGoldWindow/_ordercountText"));
        Click("btn_Normal", 3);
        Assert.Equal(fees, Save.PlayerDataAsset.GoldCount);
        // Both orders' goods are taken, emptying the warehouse, and the red dot goes off.
        Assert.Equal(0, Save.WareHourseDataAsset.WarehourseUseCount());
        Assert.Equal(10, Ids.Count);
        Assert.False(Board._redpoint.activeSelf);

        // A second claim finds nothing completed, shows a tip and leaves the gold unchanged.
        Click("btn_GetAllOrders");
        Assert.Equal("没有已完成的订单", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Equal(fees, Save.PlayerDataAsset.GoldCount);
        NoErrors();
    }

    [Fact]
    public void RefreshingByAdReplacesEveryOrder()
    {
        OpenWith(s => { });
        List<OrderWindowItemData> before = Board._ordersInProgress.ToList();
        Click("btn_AddOrders");
        Click("TipsWindow(Clone)/main/btn_Confirm");
        Assert.Equal(1, AdSdk.AdNetwork.ShownCount);
        Assert.Equal("你有10条新增订单！", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        StandIn.Run(2);
        Assert.Equal(10, Ids.Count);
        Assert.Equal(Ids, Board._ordersInProgress.Select(o => o._itemID));
        // No entry on the refreshed board is one of the entry objects held before.
        Assert.DoesNotContain(Board._ordersInProgress, before.Contains);
        NoErrors();
    }

    [Fact]
    public void FillingTheThumbsUpMeterAddsAnOrderSlot()
    {
        OpenWith(s => { s.WareHourseDataAsset.ADDItemsSingle(1, 2); s.OrderDataAsset.CurGetGoodFingerCount = 4; });
        // Forcing the probability to 1 makes the next completed order add a thumb for certain.
        MonoSingleton<CFGMananger>.Instance.GetGameCFG<GoodFingerCFGDataAsset>()._goodFingerProbability = 1;  // every completed order wins a thumb
        // Leaving and reopening the board shows the seeded count as "4/5".
        Click("OrderWindow(Clone)/main/btn_Back");
        Click("btn_Order", 1.5f);
        Assert.Equal("4/5", Board._GoodFingerService._ratio.text);
        Press(Card(0)._completeButton, 0.5f);
        Click("btn_Normal", 3);
        // The fifth thumb fills the meter. It now reads "5/10" and the level still reads 0, and a
        // tip announces one more order.
        Assert.Equal("5/10", Board._GoodFingerService._ratio.text);
        Assert.Equal(0, Save.OrderDataAsset.GETCurFingerCountLevle);
        Assert.Equal("增加订单数量：1", TextOf("TipsWindow(Clone)/_mainContent"));
        Click("TipsWindow(Clone)/main/btn_Confirm", 3);
        Assert.Equal(11, Ids.Count);
        // The confirm adds the slot: 11 ids and "0/11".
        Assert.Equal("0/11", Board._sliderInfo.text);
        NoErrors();
    }

    [Fact]
    public void TappingAWantedGoodShowsItsInfoForAFewSeconds()
    {
        OpenWith(s => { });
        OrderWantItem want = Card(0)._WantItems[0];
        Press(want._clickButton, 0.5f);
        Assert.Contains("DH特产2\n", want._introductionInfo.text);  // the good, then its city
        Assert.EndsWith("DH", want._introductionInfo.text);
        // The info panel shows at full scale and is scaled to zero after 3.2 s.
        Assert.Equal(Vector3.one, want._introductionTrna.localScale);
        StandIn.Run(3.2f);
        Assert.Equal(Vector3.zero, want._introductionTrna.localScale);
        NoErrors();
    }

    // ---------- rules the jobs rest on ----------

    [Fact]
    public void ARefreshOfTheLargestBoardAllDifferentSinglesDrawsNoneOfThemAndKeepsThePerIdCap()
    {
        List<int> old = null;
        OpenWith(s =>
        {
            // Seeds the board with the first 16 single orders of level 0, all different, with 16
            // zero heads.
            old = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>()._allLevelOrder[0]._singleOrders.Take(16).Select(o => o._orderID).ToList();
            s.OrderDataAsset.OrdersIDs = old;
            s.OrderDataAsset.OrdersHeadIDs = new List<int>(new int[16]);
            s.OrderDataAsset.GETCurFingerCountLevle = 3;  // the last thumbs-up level: sixteen slots
        });
        Click("btn_AddOrders");
        Click("TipsWindow(Clone)/main/btn_Confirm", 2.5f);
        Assert.Equal(16, Ids.Count);
        // None of the old ids come back, and no id appears more than _singleMaxCount times.
        Assert.Empty(Ids.Intersect(old));
        Assert.All(Ids.GroupBy(id => id), g => Assert.True(g.Count() <= Board._singleMaxCount));
        NoErrors();
    }

    [Fact]
    public void ClaimAllCountsSharedGoodsOnceAndAnAdClosedEarlyPaysNothing()
    {
        OpenWith(s => { s.WareHourseDataAsset.ADDItemsSingle(0, 1); s.OrderDataAsset.FirstDoubleGoldFree = false; });
        // One specialty 0 completes both orders 0, but the claim counts only one order and one
        // fee.
        Assert.Equal(2, Board._ordersInProgress.Count(o => o.IsCompleted));  // both orders 0 want the one specialty 0
        int fee = Board._ordersInProgress.First(o => o.IsCompleted)._orderFee;
        Click("btn_GetAllOrders");
        Assert.Equal("共1个订单", TextOf("OrderGetGoldWindow/_ordercountText"));
        AdSdk.AdNetwork.CloseEarly = true;
        // An ad closed early pays nothing, and the normal claim then pays one fee and takes the
        // single good.
        Click("btn_Double", 1);
        Assert.Equal(0, Save.PlayerDataAsset.GoldCount);
        Click("btn_Normal", 3);
        Assert.Equal(fee, Save.PlayerDataAsset.GoldCount);
        Assert.Equal(0, Save.WareHourseDataAsset.GetItemCount(0));
        Assert.DoesNotContain(Board._ordersInProgress, o => o.IsCompleted);
        NoErrors();
    }

    [Fact]
    public void GoingForGoodsOfALockedCityOnlyTips()
    {
        // Puts order 12 at place 0, an order whose city is not unlocked in the default save.
        OpenWith(s => s.OrderDataAsset.OrdersIDs[0] = 12);  // city SY's first specialty
        OrderWindowItem card = Card(Board._ordersInProgress.FindIndex(o => o._itemID == 12));
        Assert.Equal("- - SY - -", card._orderInfoSingle.text);
        Press(card._unCompleteButton, 0.5f);
        Assert.Equal("该城市尚未解锁", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        // The tip is the only effect: the page stays on EconomicArea and the board stays open.
        Assert.Equal(HallRoomCurPage.EconomicArea, Save.HallDataAsset.HallRoomCurPage);
        Assert.NotNull(StandIn.Find("OrderWindow(Clone)/main"));
        NoErrors();
    }
}
