/*
 * Drives the recruitment window through clicks and checks the staff data in the save, the
 * interview and renewal countdowns and the tips shown. LaunchRecruitment builds a save with
 * purchasing open and lets each test change the recruitment data before it loads. Timestamps are
 * set relative to the real clock through Now, so countdown assertions use ranges or regexes to
 * allow for seconds passing. Cfg is the recruit config object, so a test can set the interview
 * success rate before clicking.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Recruitment: interviews, renewals and their countdowns, from the hall's economy area.</summary>
public class RecruitmentTests : GameTest
{
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static RecuitmentDataAsset_New Staff => Save.RecuitmentDataAssetNew;
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    const string Window = "RecruitmentWindow(Clone)/main/_showObj/";
    /// <summary>
    /// Fields set on this object steer the interview outcome in the first test.
    /// </summary>
    static RecruitCFGDataAsset_New Cfg => MonoSingleton<CFGMananger>.Instance.GetGameCFG<RecruitCFGDataAsset_New>();

    /// <summary>A save where purchasing is open (SY played, DH explored to a third), then changed as given.</summary>
    void LaunchRecruitment(Action<RecuitmentDataAsset_New> change = null) => LaunchWith(s =>
    {
        s.StatisticsDataAsset.AddPlayerJoinCityCount(1);
        s.LevelDataAsset.GetLevelDataForID(0).SouvenirIsGet = Enumerable.Range(0, 15).Select(i => i < 5).ToList();
        // Runs after the defaults and changes only the recruitment data.
        change?.Invoke(s.RecuitmentDataAssetNew);
    });

    void OpenRecruitment()
    {
        Click("_btn_EnterEconomicArea");
        Click("EconomicArea/btn_Recruitment", 1);
    }

    [Fact]
    public void AnInterviewAtTheConfigsRateAddsAStaffMemberWithItsEffectOrFails()
    {
        LaunchRecruitment();
        // A rate of 1 makes the interview succeed.
        Cfg._faceTestSuccessRate = 1;
        OpenRecruitment();
        // The red point shows while candidates are waiting, and Find requires it here.
        Find(Window + "btn_FaceTest/facetestRedPoint/_redPointObj");
        Click(Window + "btn_FaceTest", 0.3f);
        Assert.Null(StandIn.Find(Window + "btn_FaceTest/facetestRedPoint/_redPointObj"));
        // One hire: candidates go from 5 to 4, and staff reach 1 of 10, where 10 = (1 city + 1) ×
        // 5.
        Assert.Single(Staff.AlreadyRecruitedPersonIDs);
        Assert.Equal(4, Staff.ToBeInterviewedPersonCount);
        Assert.Equal("+1", TextOf(Window + "EffectPool/_useTransform/RecruitmentEffect(Clone)/text"));
        Assert.Equal("待面试： <color=#F2B21F>4/5</color>", TextOf(Window + "_faceTestCount"));
        // Using a candidate starts a five-minute countdown to the next one.
        Assert.Equal("05:00 后新增1位应聘者", TextOf(Window + "_faceTestTime"));
        StandIn.Run(1.5f);
        Assert.Null(StandIn.Find(Window + "EffectPool/_useTransform/RecruitmentEffect(Clone)"));
        Assert.Equal("1/10", TextOf(Window + "_dataSliderText"));
        NoErrors();

        // A rate of 0 makes the next interview fail.
        Cfg._faceTestSuccessRate = 0;
        Click("RecruitmentWindow(Clone)/main/btn_Back");
        OpenRecruitment();
        Click(Window + "btn_FaceTest");
        Assert.Single(Staff.AlreadyRecruitedPersonIDs);
        Assert.Equal(4, Staff.ToBeInterviewedPersonCount);
        // A failure keeps the candidate, hires nobody and logs exactly one error, so NoErrors is
        // not called after it.
        Assert.Equal("Error: 添加面试者失败", Assert.Single(StandIn.Errors));
    }

    [Fact]
    public void WithNoCandidatesWaitingOrAFullStaffTheTipSaysSo()
    {
        // No candidates, and the next one is still 300 s away.
        LaunchRecruitment(r => { r.ToBeInterviewedPersonCount = 0; r.FaceTestTimeStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 300; });
        OpenRecruitment();
        Click(Window + "btn_FaceTest", 0.1f);
        Assert.Equal("没有待面试的应聘者", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Empty(Staff.AlreadyRecruitedPersonIDs);

        // staff one may hold: (cities explored for recruitment + 1) × 5
        LaunchRecruitment(r => { r.ToBeInterviewedPersonCount = 5; r.AlreadyRecruitedPersonIDs.AddRange(new int[10]); });
        // Ten staff fill the cap for one explored city, so the interview is refused and nothing
        // changes.
        OpenRecruitment();
        Click(Window + "btn_FaceTest", 0.1f);
        Assert.Equal("员工已满", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Equal(5, Staff.ToBeInterviewedPersonCount);
        Assert.Equal(10, Staff.AlreadyRecruitedPersonIDs.Count);
        NoErrors();
    }

    /// <summary>
    /// Real clock in seconds; the tests set their stamps relative to it.
    /// </summary>
    static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    [Fact]
    public void WhenTheInterviewCountdownEndsANewCandidateComes()
    {
        LaunchRecruitment(r => { r.ToBeInterviewedPersonCount = 3; r.FaceTestTimeStamp = Now + 60; });
        OpenRecruitment();
        // The regex allows 40 to 59 s left, since time passes between setting the stamp and
        // reading it.
        Assert.Matches("^00:[45][0-9] 后新增1位应聘者$", TextOf(Window + "_faceTestTime"));
        // Advancing 60 s reaches the stamp: a candidate arrives (3 → 4) and the countdown restarts
        // at about 300 s.
        StandIn.Tick(60);
        StandIn.Run(0.5f);
        Assert.Equal(4, Staff.ToBeInterviewedPersonCount);
        Assert.Equal("待面试： <color=#F2B21F>4/5</color>", TextOf(Window + "_faceTestCount"));
        Assert.InRange(Staff.FaceTestTimeStamp - Now, 290, 300);
        NoErrors();
    }

    [Fact]
    public void CandidatesComeForTheTimeTheGameWasClosed()
    {
        // the next candidate was due 500 s ago, one comes every 300 s: two have come, the next in 100 s
        LaunchRecruitment(r => { r.ToBeInterviewedPersonCount = 1; r.FaceTestTimeStamp = Now - 500; });
        // Counted at load, without opening the window.
        Assert.Equal(3, Staff.ToBeInterviewedPersonCount);
        Assert.InRange(Staff.FaceTestTimeStamp - Now, 90, 100);
        OpenRecruitment();
        // About 100 s remain, shown as 01:3x or 01:4x.
        Assert.Matches("^01:[34][0-9] 后新增1位应聘者$", TextOf(Window + "_faceTestTime"));

        LaunchRecruitment(r => { r.ToBeInterviewedPersonCount = 1; r.FaceTestTimeStamp = Now - 5000; });
        // 5000 s would bring far more than fit, so the count stops at the cap of 5 and the stamp
        // becomes −1, meaning no countdown while full.
        Assert.Equal(5, Staff.ToBeInterviewedPersonCount);
        Assert.Equal(-1, Staff.FaceTestTimeStamp);
        NoErrors();
    }

    [Fact]
    public void TheFirstRenewalIsFreeLaterOnesByAdEachAfterItsCooldown()
    {
        LaunchRecruitment();
        OpenRecruitment();
        // The free first renewal: three staff join, the daily count goes from 3 to 2, and no ad is
        // shown.
        Click(Window + "btn_Renew");
        Assert.Equal(3, Staff.AlreadyRecruitedPersonIDs.Count);
        Assert.Equal(2, Staff.RemainingRenewCount);
        Assert.False(Staff.FirstRennewFree);
        Assert.Equal(0, AdSdk.AdNetwork.ShownCount);
        // The cooldown lasts an hour and reads 59:5x or 60:00.
        Assert.Matches("^续约冷却： (59:5[0-9]|60:00)$", TextOf(Window + "t_renewTime"));

        StandIn.Quit();  // the cooldown holds over a new start
        Restart();
        Launch();
        OpenRecruitment();
        Assert.True(Staff.RenewTimeStampIsCooling);
        // During the cooldown, renewing adds nobody.
        Click(Window + "btn_Renew");
        Assert.Equal(3, Staff.AlreadyRecruitedPersonIDs.Count);

        // After 3600 s the cooldown ends; the next renewal plays an ad and adds three more (3 →
        // 6).
        StandIn.Tick(3600);
        StandIn.Run(0.5f);
        Assert.False(Staff.RenewTimeStampIsCooling);
        Click(Window + "btn_Renew");
        Assert.Equal(1, AdSdk.AdNetwork.ShownCount);
        Assert.Equal(6, Staff.AlreadyRecruitedPersonIDs.Count);
        // The shown count is what remains: 3 − 2 = 1.
        Assert.Equal("今日续约次数： <color=#F2B21F>1</color>", TextOf(Window + "t_renewCount"));
        Assert.Equal("6/10", TextOf(Window + "_dataSliderText"));
        NoErrors();
    }

    [Fact]
    public void TheDailyRenewCountResetsOnANewDayAndUsedUpTheTipSaysSo()
    {
        // No renewals are left and the day's stamp is now, so the tip shows and nobody joins.
        LaunchRecruitment(r => { r.RemainingRenewCount = 0; r.RenewFirstTimeStamp = Now; });
        OpenRecruitment();
        Click(Window + "btn_Renew", 0.1f);
        Assert.Equal("续约次数已用完", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        Assert.Empty(Staff.AlreadyRecruitedPersonIDs);

        // A stamp two days old resets the count to 3 at load and moves the stamp to now.
        LaunchRecruitment(r => { r.RemainingRenewCount = 0; r.RenewFirstTimeStamp = Now - 2 * 86400; });
        Assert.Equal(3, Staff.RemainingRenewCount);
        Assert.InRange(Staff.RenewFirstTimeStamp, Now - 2, Now);
        NoErrors();
    }
}
