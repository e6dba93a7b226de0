/*
 * Drives the daily sign-in window from the hall icon and checks the gold, stamina, streak and VIP
 * data in the save, along with the rolled digits on screen. Each test relaunches with today's city
 * entries and streak fields set. ShownDigit reads a reel's result from the RollingItem nearest its
 * window, so the long waits after the sign-in click let the roll settle first. The VIP tests set
 * the ad count near 30, where one more watched ad makes the player a VIP.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily sign-in and VIP from the hall: the icon, the roll, milestones, the VIP windows and the rules pop-up.</summary>
public class SignInTests : GameTest
{
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    /// <summary>The digit a reel shows: the one at its window.</summary>
    static string ShownDigit(string reel) =>
        Find(reel).GetComponentsInChildren<RollingItem>().OrderBy(d => Math.Abs(d.rect_this.localPosition.y)).First().txt_Infos.text;

    [Fact]
    public void AfterTheDaysCityEntriesTheRollPaysOnceADay()
    {
        // Three of the five entries needed: the icon says two more, and its button only gives a
        // tip.
        LaunchWith(s => s.PlayerDataAsset.TodayEnterLevelCount = 3);
        Assert.Equal("再进入2次城市可签到", TextOf("signIn_Icon/txt_SignIn"));
        Click("signIn_Icon/btn", 1.5f);
        Assert.Equal("今天再进入几次城市就可以签到啦", TextOf("TipsFc(Clone)/main/img/txt"));
        Assert.Null(StandIn.Find("DailyGetWindow(Clone)/main"));

        LaunchWith(s => s.PlayerDataAsset.TodayEnterLevelCount = 5);
        Click("signIn_Icon/btn");
        int gold = Save.PlayerDataAsset.GoldCount, stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        // A single roll of 5 to 9 is added to both gold and stamina.
        Click("btn_SinIn/btn_SignIn", 8);
        Assert.False(Save.PlayerDataAsset.IsCanSignIn_Daily);
        int rolled = Save.PlayerDataAsset.LastSignInResult.Single();
        Assert.InRange(rolled, 5, 9);
        Assert.Equal(gold + rolled, Save.PlayerDataAsset.GoldCount);
        Assert.Equal(stamina + rolled, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Equal(rolled.ToString(), ShownDigit("reel0"));
        Assert.Equal(rolled.ToString(), TextOf("txt_Reward"));
        Assert.Equal("1天", TextOf("txt_AccumSignDays"));
        Assert.Equal("已领取", TextOf("btn_SinIn/txt_Info"));
        // A second sign-in on the same day pays nothing.
        Click("btn_SinIn/btn_SignIn", 8);
        Assert.Equal(gold + rolled, Save.PlayerDataAsset.GoldCount);
        Assert.Equal(1, Save.PlayerDataAsset.SignInDays);

        // After a relaunch, the day's result is still shown and the button is marked done.
        LaunchWith(s => { });
        Click("signIn_Icon/btn");
        Assert.Equal("今日签到已完成", TextOf("btn_SinIn/txt_Info"));
        Assert.Equal(rolled.ToString(), TextOf("txt_Reward"));
        NoErrors();
    }

    [Fact]
    public void AReachedMilestonePaysItsRewardOnce()
    {
        LaunchWith(s => { s.PlayerDataAsset.TodayEnterLevelCount = 5; s.PlayerDataAsset.SignInDays = 2; });
        Click("signIn_Icon/btn");
        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        // award1 pays 5 stamina and sets its flag at index 1; clicking it again does not reopen
        // the reward.
        Click("award1");
        Assert.Equal(stamina + 5, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Equal("+5", TextOf("RewardShow/main/txt_Count"));
        Click("RewardShow/main/btn_Close");
        Click("award1");
        Assert.Equal(stamina + 5, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Null(StandIn.Find("RewardShow/main"));
        Assert.Equal(new[] { false, true, false }, Save.PlayerDataAsset.ContineSignInIsGetReward.Take(3));
        NoErrors();
    }

    [Fact]
    public void TheThirtiethAdMakesAVipWhoseWindowPaysTheStaminaOnce()
    {
        // One ad short of the 30 needed.
        LaunchWith(s => { s.PlayerDataAsset.TodayEnterLevelCount = 5; s.vipDataAsset.IsOpenVip = true; s.vipDataAsset.AlreadySeeAdsCount = 29; });
        Assert.Equal("29/30", TextOf("vip_IconService/txt_Progress"));
        Click("signIn_Icon/btn");
        // With VIP open, signing in does not use the plain window.
        Assert.Null(StandIn.Find("DailyGetWindow(Clone)"));
        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        Click("btn_SinIn/btn_SignIn", 6);
        // Not a VIP yet, so signing in pays no stamina.
        Assert.Equal(stamina, Save.PlayerDataAsset.PhysicalStrengthCount);

        // The thirtieth ad makes the player a VIP and brings up the tips window and the red point.
        MonoSingleton<ADMgr>.Instance.PlayAD(null);
        StandIn.Run(0.5f);
        Assert.True(Save.vipDataAsset.BecameVIP);
        Assert.NotNull(Find("signIn_Icon/redPoint"));
        Assert.NotNull(Find("VipTipsWindow(Clone)/_mainObj"));
        Click("VipTipsWindow(Clone)/_btnConfirm");
        Assert.Null(StandIn.Find("VipTipsWindow(Clone)/_mainObj"));
        // The claim button pays the last roll as stamina once, then disappears.
        Click("btn_GetTili");
        int last = Save.PlayerDataAsset.LastSignInResult.Last();
        Assert.Equal(stamina + last, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Null(StandIn.Find("btn_GetTili"));

        Click("vip_IconService/btn");
        Assert.NotNull(Find("VipIntroduceWindow(Clone)/_mainObj"));
        Click("VipIntroduceWindow(Clone)/_btnBack");
        Assert.Null(StandIn.Find("VipIntroduceWindow(Clone)/_mainObj"));
        NoErrors();
    }

    [Fact]
    public void AVipSigningInGetsTheStaminaOnceAndNoClaimAfterIt()
    {
        LaunchWith(s =>
        {
            s.PlayerDataAsset.TodayEnterLevelCount = 5;
            // Already a VIP, so the stamina is paid with the sign-in itself.
            s.vipDataAsset.IsOpenVip = s.vipDataAsset.BecameVIP = true;
            s.vipDataAsset.AlreadySeeAdsCount = 30;
        });
        Click("signIn_Icon/btn");
        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        Click("btn_SinIn/btn_SignIn", 6);
        int last = Save.PlayerDataAsset.LastSignInResult.Last();
        Assert.Equal(stamina + last, Save.PlayerDataAsset.PhysicalStrengthCount);
        Click("DailyGetWindow_Vip(Clone)/main/btn_Back");
        Click("signIn_Icon/btn");
        // No claim button appears on reopening.
        Assert.Null(StandIn.Find("btn_GetTili"));
        NoErrors();
    }

    [Fact]
    public void TheRulesPopUpOpensAndCloses()
    {
        LaunchWith(s => s.PlayerDataAsset.TodayEnterLevelCount = 5);
        Click("signIn_Icon/btn");
        Click("btn_Rule");
        Assert.NotNull(Find("RuleInfo/main"));
        Click("RuleInfo/main/obj_Close");
        Assert.Null(StandIn.Find("RuleInfo/main"));
        // Opens the rules again; the first mask click leaves them open, and after a further 0.2 s
        // a second click closes them.
        Click("btn_Rule", 0.2f);
        Click("RuleInfo/zhezhao");
        Assert.NotNull(Find("RuleInfo/main"));
        StandIn.Run(0.2f);
        Click("RuleInfo/zhezhao");
        Assert.Null(StandIn.Find("RuleInfo/zhezhao"));
        NoErrors();
    }

    [Fact]
    public void TheSeventhDayOfAStreakRollsAConfiguredSetOfSeven()
    {
        // Six streak days, so this sign-in is the seventh.
        LaunchWith(s => { s.PlayerDataAsset.TodayEnterLevelCount = 5; s.PlayerDataAsset.ContinueSignInDays = 6; s.PlayerDataAsset.SignInDays = 6; });
        Click("signIn_Icon/btn");
        int gold = Save.PlayerDataAsset.GoldCount;
        Click("btn_SinIn/btn_SignIn", 14);
        var rolled = Save.PlayerDataAsset.LastSignInResult;
        var sets = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SignInCFGDataAsset>().day7List.Select(d => string.Join(",", d.dayInfo.OrderBy(n => n)));
        // The seven rolls, sorted, match one of the configured sets.
        Assert.Contains(string.Join(",", rolled.OrderBy(n => n)), sets);
        // Gold grows by the product of the seven rolls, not their sum.
        Assert.Equal(gold + rolled.Aggregate(1, (a, b) => a * b), Save.PlayerDataAsset.GoldCount);
        // Each reel shows its own roll, in order.
        Assert.Equal(rolled.Select(n => n.ToString()), Enumerable.Range(0, 7).Select(i => ShownDigit("reel" + i)));
        Assert.Equal(rolled.Aggregate(1, (a, b) => a * b).ToString(), TextOf("txt_Reward"));
        NoErrors();
    }
}
