/*
 * Calls game rules directly, without clicks. It covers the conversion between per-city and
 * absolute goods ids, the day-gap check behind the sign-in streak, a city card's reward box states
 * and how the warehouse splits incoming goods. The first two tests need no launch; the last two
 * launch the game to get the save and the hall services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Rules the hall and city jobs rest on: goods ids per city, the sign-in streak, the reward box, warehouse overflow.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void SpecialtyAndSouvenirIdsAreNumberedPerCity()
    {
        // Specialties use 8 ids per city, so city 3's id 2 becomes 26.
        Assert.Equal(2 + 8 * 3, 2.ConvertToAbsoluteID(3, false));
        // Souvenirs use 15 per city: 4 + 45 = 49. The next two calls invert this.
        Assert.Equal(4 + 15 * 3, HCUtils.ConvertToAbsoluteID(4, 3));
        Assert.Equal(4, HCUtils.ConvertToRelativeID(49, 3));
        Assert.Equal(3, HCUtils.BaseRelativeIDGetCityID(49));
        var ids = new List<int> { 0, 7 };
        // The list overload converts in place; for city 2 it adds 16 to each id.
        HCUtils.ConvertToAbsoluteID(ids, 2);
        Assert.Equal(new[] { 16, 23 }, ids);
    }

    [Fact]
    public void TheSignInStreakBreaksOnlyWhenADayIsMissed()
    {
        HallTimeService time = Singleton<HallTimeService>.Instance;
        long now = time.GetCurTimeStamp();
        // Exactly one day back keeps the streak; three days back or a zero stamp breaks it.
        Assert.False(time.JudgeIsIntervalOneDay(now - 86400, now));
        Assert.True(time.JudgeIsIntervalOneDay(now - 3 * 86400, now));
        Assert.True(time.JudgeIsIntervalOneDay(0, now));
    }

    [Fact]
    public void TheRewardBoxOpensAtTheThresholdAndNeverReturnsOnceTaken()
    {
        Launch();
        LevelData city = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0);
        LevleModuelService card = MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices[0];
        city.SouvenirIsGet = Enumerable.Range(0, 15).Select(i => i < 5).ToList();
        // Each change is followed by InitCityModule, which recomputes the state the asserts read.
        card.InitCityModule();
        // Five of 15 souvenirs reach the purchasing state, but not a claimable box.
        Assert.Equal(RewardBoxState.AchievePurchasing, city.BoxState);
        Assert.False(card.IsCanGetReward());
        city.SetAllSouGetState(true);
        card.InitCityModule();
        Assert.True(card.IsCanGetReward());
        // Once received, a later init keeps Receive even with every souvenir found.
        card.ChangeRewardState(RewardBoxState.Receive);
        card.InitCityModule();
        Assert.Equal(RewardBoxState.Receive, city.BoxState);
    }

    [Fact]
    public void TheWarehouseStoresWhatFitsAndGivesBackTheRest()
    {
        Launch();
        WareHourseDataAsset ware = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        // Fills the warehouse to three places short of its capacity.
        ware.ADDItemsSingle(1, ware.WarehourseCount - 3);
        // Id 2 × 2 fits, leaving one place; id 5 × 4 stores 1, and 3 come back through ids and
        // counts.
        ware.ReceiptInspection(new List<int> { 2, 5 }, new List<int> { 2, 4 }, out var ids, out var counts);
        Assert.Equal(new[] { 5 }, ids);
        Assert.Equal(new[] { 3 }, counts);
        Assert.Equal(0, ware.WarehourseRemainingCount);
    }
}
