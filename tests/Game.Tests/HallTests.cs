/*
 * Checks the hall after a full start: the saved gold and stamina on screen, its music, moving
 * between areas, currency changes, the daily reset, the three kinds of tip, and the economy
 * buttons. Tests change the save through LaunchWith or call HallRoomService, TipsMgr and
 * HallRoomBuilder directly, then run the clock and read texts, the save and on-screen windows.
 * Refused spending is checked both by the value it leaves and by the tip it opens.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hall: saved values shown, areas, currency, the daily reset, tips and the economy buttons.</summary>
public class HallTests : GameTest
{
    /// <summary>
    /// Throws with a listing of the screen when the path is not active, so a missing label fails
    /// with context.
    /// </summary>
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    [Fact]
    public void TheHallShowsTheSavedGoldAndStaminaAndPlaysItsMusic()
    {
        LaunchWith(s => { s.PlayerDataAsset.GoldCount = 4321; s.PlayerDataAsset.PhysicalStrengthCount = 4; });
        Assert.Equal("4321", TextOf("PlayerInfo/_goldCount"));
        Assert.Equal("4", TextOf("PlayerInfo/_psCount"));
        // The first AudioSource on GameConfig carries the hall music.
        AudioSource music = MonoSingleton<GameConfig>.Instance.GetComponents<AudioSource>()[0];
        Assert.True(music.isPlaying);
        Assert.Equal("BGM_Hall", music.clip.name);
        NoErrors();
    }

    [Fact]
    public void TheAreaButtonsAndADragMoveBetweenTheAreas()
    {
        Launch();
        Click("_btn_EnterEconomicArea");
        Assert.Equal(HallRoomCurPage.EconomicArea, Save.HallDataAsset.HallRoomCurPage);
        // The area that is entered gets its canvas drawn above the other, at sorting order 1.
        Assert.Equal(1, Find("_economicAreaCanvas").GetComponent<Canvas>().sortingOrder);
        Click("_btn_EnterChooseArea");
        Assert.Equal(HallRoomCurPage.ChooseArea, Save.HallDataAsset.HallRoomCurPage);
        // A drag of 300 pixels to the right over the drag helper moves from the choose area back
        // to the economic area.
        Assert.True(StandIn.Drag(Find("_HallRoomDargHelper"), new Vector2(300, 0)));
        StandIn.Run(0.5f);
        Assert.Equal(HallRoomCurPage.EconomicArea, Save.HallDataAsset.HallRoomCurPage);
        NoErrors();
    }

    [Fact]
    public void GoldAndStaminaChangeWithTheirDisplayAndOverspendingIsRefused()
    {
        LaunchWith(s => s.PlayerDataAsset.GoldCount = 100);
        HallRoomService hall = MonoSingleton<HallRoomService>.Instance;
        // 100 + 50 gives 150, which shows in the gold label once a second has passed.
        hall.ChangeGold(50);
        StandIn.Run(1);
        Assert.Equal(150, Save.PlayerDataAsset.GoldCount);
        Assert.Equal("150", TextOf("PlayerInfo/_goldCount"));

        // 151 is more than the 150 held, so the check fails and opens the not-enough-gold tip.
        Assert.False(hall.DetermineGoldsIsEnough(151));
        StandIn.Run(0.5f);
        Assert.Equal("金币不足！", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        // Spending 151 of 150 is refused and gold stays at 150.
        hall.ChangeGold(-151);
        Assert.Equal(150, Save.PlayerDataAsset.GoldCount);

        int stamina = Save.PlayerDataAsset.PhysicalStrengthCount;
        hall.ChangePhysicalStrength(-1);
        StandIn.Run(0.5f);
        Assert.Equal(stamina - 1, Save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Equal((stamina - 1).ToString(), TextOf("PlayerInfo/_psCount"));
        // Stamina is now one less than this value, so the check for it fails.
        Assert.False(hall.DeterminePhysicalStrengthIsEnough(stamina));
        NoErrors();
    }

    [Fact]
    public void AStartOnANewDayResetsTheDailyCountsOnceADay()
    {
        LaunchWith(s =>
        {
            // A last login on an old date makes the next start reset the daily counts, re-enable
            // the daily sign-in and store today in yyyyMMdd form.
            s.PlayerDataAsset.LastLogInTime = "20000101";
            s.PlayerDataAsset.TodayEnterLevelCount = 7;
            s.PlayerDataAsset.IsCanSignIn_Daily = false;
            s.PersistenceDataAsset.SetTodaySeeAdCount(3);
        });
        Assert.Equal(0, Save.PlayerDataAsset.TodayEnterLevelCount);
        Assert.Equal(0, Save.PersistenceDataAsset.GetTodaySeeAdCount());
        Assert.True(Save.PlayerDataAsset.IsCanSignIn_Daily);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Save.PlayerDataAsset.LastLogInTime);

        // A second start on the same day keeps the day's count.
        LaunchWith(s => s.PlayerDataAsset.TodayEnterLevelCount = 2);
        Assert.Equal(2, Save.PlayerDataAsset.TodayEnterLevelCount);
    }

    [Fact]
    public void ToastTipsWindowAndPopUpShowTheirTextsAndClose()
    {
        Launch();
        // The toast looks up its text by id; after 1.5 seconds it shows, and after three more
        // seconds it has closed.
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(20025);
        StandIn.Run(1.5f);
        Assert.Equal("任务栏已满，请先完成当前任务", TextOf("TipsFc(Clone)/main/img/txt"));
        StandIn.Run(3);
        Assert.Null(StandIn.Find("TipsFc(Clone)/main"));

        bool confirmed = false;
        TipsWindow tips = HallRoomBuilder.instance.GetTipsWindow();
        // The confirm callback closes the window itself; the test then checks the window is gone.
        tips.OpenTipsWindow("确定吗？", true, true, "取消", "确定", () => { confirmed = true; tips.BtnClick_CloseWindow(); });
        Assert.Equal("确定吗？", TextOf("TipsWindow(Clone)/_mainContent"));
        Click("TipsWindow(Clone)/main/btn_Confirm");
        Assert.True(confirmed);
        Assert.Null(StandIn.Find("TipsWindow(Clone)/main"));
        // Opened without a callback, the window still closes from its cancel button.
        tips.OpenTipsWindow("再看看", true, true);
        Click("TipsWindow(Clone)/main/btn_Cancel");
        Assert.Null(StandIn.Find("TipsWindow(Clone)/main"));

        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20005);
        Assert.Equal("请先解锁上一个城市", TextOf("TipsPopUpsWindow(Clone)/main/_infoContent"));
        NoErrors();
    }

    [Fact]
    public void EachEconomyButtonOpensItsWindowAndCityOneGatesHiringAndShopping()
    {
        Launch();
        Click("_btn_EnterEconomicArea");
        // Until a city join has been recorded, the hiring and purchasing buttons stay disabled
        // while the order and warehouse buttons work.
        Assert.False(Find("btn_Recruitment").GetComponent<Button>().interactable);
        Assert.False(Find("btn_Purchasing").GetComponent<Button>().interactable);
        foreach (var (button, window) in new[] { ("btn_Order", "OrderWindow(Clone)"), ("btn_WareHouse", "WareHourseWindow(Clone)") })
        {
            Click(button);
            Assert.NotNull(StandIn.Find(window + "/main"));
            Click(window + "/main/btn_Back");
        }
        Assert.Null(StandIn.Find("RecruitmentWindow(Clone)/main"));

        // One recorded city join enables hiring and purchasing, and each then opens its window.
        LaunchWith(s => s.StatisticsDataAsset.AddPlayerJoinCityCount(1));
        Click("_btn_EnterEconomicArea");
        foreach (var (button, window) in new[] { ("btn_Recruitment", "RecruitmentWindow(Clone)"), ("btn_Purchasing", "PurchasingWindow(Clone)") })
        {
            Click(button);
            Assert.NotNull(StandIn.Find(window + "/main"));
            Click(window + "/main/btn_Back");
        }
        NoErrors();
    }
}
