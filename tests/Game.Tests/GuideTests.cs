/*
 * Checks the new-player guide by starting the game in its guide build, with
 * Builders.NewPlayerGuide set before each start. A new save opens the tutorial scene; guide flags
 * put into the save let later tests begin at a hall guide, a shop guide or partway through the
 * tutorial. Steps are moved on by clicking guideUI or the step's target, and GuideText reads the
 * step's text so a test can check which step shows. A Quit, Restart and Launch in the middle of a
 * test checks that finished guides and tutorial payouts stay saved.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The new-player guide, started as the host starts the game (the build with the guide): the tutorial scene on a
/// new save, the guide's steps, and the hall's and the first level's guides.
/// </summary>
public class GuideTests : GameTest
{
    /// <summary>
    /// Looked up again on every use, so after a restart it points at the new run's save.
    /// </summary>
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static NewGuideDataAsset Flags => Save.NewGuideDataAsset;

    /// <summary>
    /// Runs after the base constructor has already called Restart, so the first start of every test
    /// is the guide build.
    /// </summary>
    public GuideTests() => Builders.NewPlayerGuide = true;

    /// <summary>Starts once (a new save enters the tutorial), changes the save, and starts again on it.</summary>
    void LaunchWith(Action<LocalSaveStruct> change)
    {
        Launch();
        // The change is made to the first run's save; the second start then reads the edited
        // values.
        change(Save);
        StandIn.Quit();
        Restart();
        // Set again after Restart, as the constructor does, so the second start is also the guide
        // build.
        Builders.NewPlayerGuide = true;
        Launch();
    }

    /// <summary>The text of the guide step on screen, null when none shows.</summary>
    static string GuideText() => StandIn.Find("guideUI/contentBox/txt_Content")?.GetComponent<Text>().text;

    /// <summary>
    /// The tutorial's two entries are operated through StandIn.Tap rather than Click; the assertion
    /// stops the test if the tap did not land.
    /// </summary>
    static void Tap(string name, float seconds = 0.5f)
    {
        Assert.True(StandIn.Tap(Find(name)), name + " took no tap");
        StandIn.Run(seconds);
    }

    [Fact]
    public void ANewSaveStartsInTheTutorialWhoseTwoEntriesOpenTheirGamesWithTheirGuidesThenGoesToTheShop()
    {
        // A new save goes straight to the NewGuide scene, and three clicks on guideUI step through
        // the opening lines before the entries can be tapped.
        Launch();
        Assert.Equal("NewGuide", SceneManager.GetActiveScene().name);
        Click("guideUI");
        Click("guideUI", 1);
        Click("guideUI");

        Tap("left_entry");
        Assert.NotNull(Find("Game0_JiNian1_TC/main"));
        Assert.Equal("点击开始，再点两个程序员交换座位，让屏幕全部变绿。", GuideText());
        Click("guideUI");
        Click("Game0_JiNian1_TC/main/trigger_btn");
        // Swapping the seats at pro_btns0 and pro_btns2 finishes the first game, and closing the
        // next step pays 100 gold.
        Click("Game0_JiNian1_TC/main/pro_btns0");
        Click("Game0_JiNian1_TC/main/pro_btns2");
        Assert.Equal("座位都换好了，这是给你的金币。", GuideText());
        Click("guideUI", 0.1f);
        Assert.Equal(100, Save.PlayerDataAsset.GoldCount);
        Assert.Equal("还有一个人需要帮忙，点击他。", GuideText());
        Click("guideUI", 0.1f);

        Tap("right_entry", 0.1f);  // while the first game still closes
        Assert.Equal("点击开始，在每个路口选对方向，跟上阿飞。", GuideText());
        Click("guideUI");
        // The first game's window has closed by now, even though the second entry was tapped while
        // it was still closing.
        Assert.Null(StandIn.Find("Game0_JiNian1_TC/main"));
        // The waits after each choice let the game run on to the next point; closing the step
        // after the third choice takes gold from 100 to 200.
        Click("Game1_JiNian2_TC/main/trigger_btn", 4.5f);
        Click("Game1_JiNian2_TC/main/turn_btns0", 4.5f);
        Click("Game1_JiNian2_TC/main/turn_btns1", 3.5f);
        Click("Game1_JiNian2_TC/main/turn_btns2", 9);
        Click("guideUI");
        Assert.Equal(200, Save.PlayerDataAsset.GoldCount);
        // With both games done the save records the first entry into the new scene, and the guide
        // then points at the shop.
        Assert.True(Flags.isFirstEnterNewScene);
        Click("guideUI");
        Assert.Equal("点击这里，前往店铺。", GuideText());
        Click("go_DH_btn", 1);
        Assert.Equal("DH", SceneManager.GetActiveScene().name);
        Assert.Equal("这里是店铺，点击找到的物品就能收集。", GuideText());
        // The shop guide starts with no collect group on screen.
        Assert.Null(StandIn.Find("CollectManangerNew/group0"));
        NoErrors();
    }

    [Fact]
    public void AStepShowsItsTextAtItsTargetTheTargetDoesItAndAFinishedGuideStaysDoneAfterARestart()
    {
        // With this flag set the tutorial is skipped and the start lands in the Hall scene with
        // the hall guide.
        LaunchWith(s => s.NewGuideDataAsset.isFirstEnterNewScene = true);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        Assert.Equal("欢迎来到大厅，在这里经营你的生意。", GuideText());
        Click("guideUI");
        Assert.Equal("点击工作单，看看有哪些订单。", GuideText());
        // The guide's finger sits half a unit above the button it points at.
        Assert.Equal(Find("btn_Order").transform.position + Vector3.up * 0.5f, Find("guideUI/finger").transform.position);
        // Clicking the overlay does not move this step on; only pressing the target ends the guide
        // and opens its window.
        Click("guideUI");
        Assert.NotNull(GuideText());
        Click("btn_Order");
        Assert.Null(GuideText());
        Assert.NotNull(Find("OrderWindow(Clone)/main"));

        // After a restart the finished hall guide does not show again.
        StandIn.Quit();
        Restart();
        Builders.NewPlayerGuide = true;
        Launch();
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        Assert.Null(GuideText());
        NoErrors();
    }

    [Fact]
    public void TheHallsPurchasingWarehouseAndRewardBoxGuidesStartWhereTheHallStartsThem()
    {
        // Four guide flags plus one recorded city join make the hall open on the purchasing guide.
        LaunchWith(s =>
        {
            var f = s.NewGuideDataAsset;
            f.isFirstEnterNewScene = f.isFirstEnterHall = f.isSecondEnterHall = f.isThirdEnterHall = true;
            s.StatisticsDataAsset.AddPlayerJoinCityCount(1);
        });
        Assert.Equal("代购开放了，点击这里看看。", GuideText());
        Click("_btn_EnterEconomicArea");
        Click("btn_Purchasing");
        Assert.Null(GuideText());
        Click("PurchasingWindow(Clone)/main/btn_Back");

        Click("btn_WareHouse");
        Assert.Equal("这里是货库，收集到的特产都存放在这里。", GuideText());
        Click("guideUI");
        Click("WareHourseWindow(Clone)/main/btn_Back");
        // Leaving city 0 as the city last entered, with all its souvenirs collected, makes the
        // next start show a confirmation and then the reward-box guide.
        Save.HallDataAsset.CurEnterCityID = 0;
        Save.LevelDataAsset.GetLevelDataForID(0).SetAllSouGetState(true);
        StandIn.Quit();

        Restart();
        Builders.NewPlayerGuide = true;
        Launch();
        Click("TipsWindow(Clone)/main/btn_Confirm");
        Assert.Equal("城市探索完成，点击领取宝箱。", GuideText());
        Click("CityCard/_unLockObj/_getRewardButton", 1);
        Assert.Null(GuideText());
        Assert.NotNull(Find("GetRewardWindow(Clone)/main"));
        // Taking the box through its card ends the guide and sets the box flag.
        Assert.True(Flags.isGetBox);
        NoErrors();
    }

    [Fact]
    public void DHsSecondGuideClickedThroughPutsItsSevenSpecialtiesIntoTheCollectBox()
    {
        // These flags skip to DH's second guide, which starts once city 0 is entered from its card
        // and preview.
        LaunchWith(s => { var f = s.NewGuideDataAsset; f.isFirstEnterNewScene = f.isEnterDHFirst = f.isFirstEnterHall = true; });
        Assert.True(StandIn.Click(MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices[0]._clickButton.gameObject));
        StandIn.Run(1);
        Click("LevelChooseWindow(Clone)/main/btn_Enter", 2);
        Assert.Equal("店铺里又来了新的客人。", GuideText());
        // Sixteen clicks on guideUI go through every step, after which no guide text shows and
        // seven collect items can no longer be used.
        for (int step = 0; step < 16; step++) Click("guideUI");
        Assert.Null(GuideText());
        Assert.Equal(7, UnityEngine.Object.FindObjectsOfType<PassCollectItem>().Count(item => !item.isCanUse));
        Assert.True(Flags.isEnterDHSecond);
        NoErrors();
    }

    [Fact]
    public void ARestartMidTutorialShowsOnlyTheEntryNotYetDoneAndPaysNothingTwice()
    {
        // Marks the left entry as done and gives it its 100 gold, so the second start should
        // neither show it nor pay it again.
        LaunchWith(s => { s.NewGuideDataAsset.isCompleteNewGuideBase1 = true; s.PlayerDataAsset.GoldCount = 100; });
        Assert.Equal("NewGuide", SceneManager.GetActiveScene().name);
        Click("guideUI");
        Click("guideUI", 1);
        Click("guideUI");
        LevelMananger_NewGuide level = (LevelMananger_NewGuide)MonoSingleton<LevelSceneMananger>.Instance;
        // The done entry's thought bubble is shrunk to zero and its finger is missing, while the
        // right entry keeps both.
        Assert.Equal(Vector3.zero, level.think_obj1.localScale);
        Assert.NotEqual(Vector3.zero, level.think_obj2.localScale);
        Assert.Null(StandIn.Find("leftFinger"));
        Assert.NotNull(Find("rightFinger"));
        // Tapping the done entry opens no game; the right entry still opens its own, and gold
        // stays at 100.
        Tap("left_entry");
        Assert.Null(StandIn.Find("Game0_JiNian1_TC/main"));
        Tap("right_entry");
        Assert.NotNull(Find("Game1_JiNian2_TC/main"));
        Assert.Equal(100, Save.PlayerDataAsset.GoldCount);
        NoErrors();
    }
}
