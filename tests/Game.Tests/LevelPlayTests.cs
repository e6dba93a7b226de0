/*
 * Drives the game through StandIn taps, clicks and timed runs, then checks the level's UI, active
 * scene, music and save data against what each player action should lead to. Most tests call
 * Enter, which launches the game, can edit the save and relaunch so the edit is loaded, and then
 * goes through EnterFromHall to open a city's card and load its level. Specialties and Collect
 * choose what to tap from the collect manager's groups. Tap and the base class's Click advance
 * simulated time after each input so animations can settle. TakeTask and the Slot prefix cover the
 * timed task in the first tray slot, and each test ends by calling NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level: entering, collecting, chat, hints, finishing, the timed slot, the handbook, ads and decorations.</summary>
public class LevelPlayTests : LevelPlayTest
{
    /// <summary>
    /// Expression-bodied, so each read goes back to the DataManager singleton instead of a
    /// reference taken earlier; tests read it again after relaunching.
    /// </summary>
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    /// <summary>
    /// Labels are compared as exact strings, so suffixes and prefixes such as "s", "x" or "X " must
    /// match too.
    /// </summary>
    static string TextOf(string path) => Find(path).GetComponent<Text>().text;
    static LevelSceneMananger Level => MonoSingleton<LevelSceneMananger>.Instance;

    /// <summary>Starts the game (on a save changed first, if given), opens the city's card and enters its level.</summary>
    void Enter(int city = 0, Action<LocalSaveStruct> change = null)
    {
        Launch();
        // The change is made to the live save, then the game is quit, restarted and launched
        // again, so the hall is used only after a full relaunch with the edited save.
        if (change != null)
        {
            change(Save);
            StandIn.Quit();
            Restart();
            Launch();
        }
        EnterFromHall(city);
    }

    static void EnterFromHall(int city)
    {
        // city indexes GetLevelMoudleServices, so it must be a valid index into that list;
        // StandIn.Click must report the click as taken.
        Assert.True(StandIn.Click(MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices[city]._clickButton.gameObject));
        StandIn.Run(1);
        Click("LevelChooseWindow(Clone)/main/btn_Enter", 0.2f);
        // The warehouse-full notice is confirmed only when StandIn finds it, so entry goes through
        // whether or not it appears.
        if (StandIn.Find("WarehourseNoSpace/main/_buttonComfirm") != null) Click("WarehourseNoSpace/main/_buttonComfirm", 0.2f);
        StandIn.Run(0.8f);
        // Entry counts as done only when the active scene's name is LevelNameDic's entry for this
        // city.
        Assert.Equal(LevelNameDic.LevleNameDictionary[city], SceneManager.GetActiveScene().name);
    }

    /// <summary>The specialties on show, in the order of their groups.</summary>
    static CollectElement[] Specialties() =>
        Level.CollectMgr.groups.SelectMany(g => g.itemGroups).Where(e => e.MainObj.activeInHierarchy).ToArray();

    /// <summary>
    /// The failure message names the object that refused the tap; the run afterwards gives flights
    /// and animations time before the next check.
    /// </summary>
    static void Tap(GameObject go, float seconds = 0.1f)
    {
        Assert.True(StandIn.Tap(go), go.name + " took no tap");
        StandIn.Run(seconds);
    }

    [Fact]
    public void EnteringPlacesTheSpecialtiesByTheConfigPlaysTheMusicAndBackReturnsToTheHallSaved()
    {
        Enter();
        CollectManangerNew collect = Level.CollectMgr;
        Assert.InRange(collect.nowRandSpecialCount, 3, 5);
        for (int g = 0; g < collect.groups.Length; g++)
        {
            var shown = collect.groups[g].itemGroups.Where(e => e.MainObj.activeInHierarchy).ToList();
            Assert.NotEmpty(shown);
            // Group g's shown elements must all be specialty g with count 1, so every element
            // shown in the third group reports ID 2.
            Assert.All(shown, e => Assert.Equal((g, 1), (e.collectItemSpecialID, e.collectItemCount)));
        }
        // Only the first AudioSource on GameConfig is checked for the background clip.
        AudioSource music = MonoSingleton<GameConfig>.Instance.GetComponents<AudioSource>()[0];
        Assert.True(music.isPlaying);
        Assert.Equal("clip_bg", music.clip.name);

        Click("Canvas_LevelUI/btn_Back");
        Click("SureBackTC/main/btn_Sure", 1);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        // The relaunch shows the play count was stored, not only held in memory:
        // AlReadyCityPlayCount[0] reads 1 after the game is started again.
        StandIn.Quit();
        Restart();
        Launch();
        Assert.Equal(1, Save.StatisticsDataAsset.AlReadyCityPlayCount[0]);
        NoErrors();
    }

    [Fact]
    public void ATappedSpecialtyFliesIntoTheTrayAndAFullTrayTakesNothing()
    {
        Enter();
        CollectElement first = Specialties()[0];
        // 1.5 s lets the specialty finish its flight into the tray; the title is DH特产 followed by
        // the ID plus one, so specialty 2 shows DH特产3.
        Tap(first.ElementContent.gameObject, 1.5f);
        Assert.False(first.MainObj.activeSelf);
        Transform slot = Find("PassCollectBox/items/item0").transform;
        Assert.Equal("DH特产" + (first.collectItemSpecialID + 1), slot.Find("main/obj_CollectModel/img_TitleDi/txt_Title").GetComponent<Text>().text);
        Assert.Equal("x1", slot.Find("main/obj_CollectModel/txt_NormalCount").GetComponent<Text>().text);

        CollectElement[] rest = Specialties();
        // rest no longer holds first, because its MainObj is inactive; six more taps bring the
        // tray to seven, so the level must show at least eight specialties.
        for (int i = 0; i < 6; i++) Tap(rest[i].ElementContent.gameObject, 0.05f);
        CollectElement extra = rest[6];
        Tap(extra.ElementContent.gameObject, 1.2f);
        // The eighth tap is refused with the tray-full tip, and the element stays active, so
        // nothing was taken.
        Assert.Equal("收集栏已满", TextOf("TipsFc(Clone)/main/img/txt"));
        Assert.True(extra.MainObj.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TappingACharacterShowsItsLocalizedLineWhichFades()
    {
        // City 1 is entered only after its ID is added to the unlocked cities in the save.
        Enter(1, s => s.HallDataAsset.AlreadyUnlockCitysIDs.Add(1));
        Tap(Find("People/person0/main/content"), 0.5f);
        Assert.Equal("SY对话0", TextOf("Canvas_Game_World_200/NormalChatModel(Clone)/main/img_di/txt_content"));
        // After 3 s the chat clone is gone, so the line and its fade together last less than that.
        StandIn.Run(3);
        Assert.Null(StandIn.Find("Canvas_Game_World_200/NormalChatModel(Clone)"));
        NoErrors();
    }

    [Fact]
    public void TheFindButtonSpendsAHintAndPansToASpecialtyAndWithNoneLeftOffersTheAd()
    {
        // The recommend box is shown with exactly one hint, so the first Find spends it and the
        // second meets a count of zero.
        Enter(0, s => { s.LevelDataAsset.SetIsShowRecommend(true); s.LevelDataAsset.SetRecommendTipsCount(1); });
        Click("RecommendBox/btn_Find", 0.5f);
        Assert.Equal("0", TextOf("RecommendBox/txt_Count"));
        Vector3 target = Specialties()[0].ElementContent.transform.position;
        Vector3 camera = Camera.main.transform.position;
        // Only x and y are compared, because the camera keeps its own z while it pans over the
        // specialty.
        Assert.Equal((target.x, target.y), (camera.x, camera.y));
        Assert.NotNull(StandIn.Find("HelpFind/main/mask"));
        // The help mask is placed over the same specialty the camera pans to.
        Assert.Equal((target.x, target.y), (Find("HelpFind/main/mask").transform.position.x, Find("HelpFind/main/mask").transform.position.y));

        // With no hints left the click opens the ad offer instead of panning, and the count stays
        // 0.
        Click("RecommendBox/btn_Find", 0.5f);
        Assert.NotNull(StandIn.Find("RecommCountIsAddTC(Clone)/main/btn_SeeAdv"));
        Assert.Equal("0", TextOf("RecommendBox/txt_Count"));
        NoErrors();
    }

    [Fact]
    public void TheLevelHandbookShowsTheCitysSpecialtiesAndWhichSouvenirsAreFound()
    {
        // Souvenir index 3 of city 0 is marked as got; handbook titles are one-based, so index 3
        // shows as DH纪念品4.
        Enter(0, s => s.LevelDataAsset.GetLevelDataForID(0).SouvenirIsGet[3] = true);
        Click("PassCollectBox/img_TuJian/btn_HandBook");
        Assert.Equal("DH特产1", TextOf("HandBookTC_Level(Clone)/main/special0/txt_title"));
        Assert.Equal("DH纪念品4", TextOf("HandBookTC_Level(Clone)/main/souvenir3/txt_title"));
        // A found souvenir's target image is fully opaque, while an unfound one, such as index 4,
        // is black at half alpha.
        Assert.Equal(1f, Find("HandBookTC_Level(Clone)/main/souvenir3/kuangdi/target").GetComponent<Image>().color.a);
        Assert.Equal(Color.black.r, Find("HandBookTC_Level(Clone)/main/souvenir4/kuangdi/target").GetComponent<Image>().color.r);
        Assert.Equal(0.5f, Find("HandBookTC_Level(Clone)/main/souvenir4/kuangdi/target").GetComponent<Image>().color.a);
        Click("HandBookTC_Level(Clone)/main/btn_Close", 0.6f);
        Assert.Null(StandIn.Find("HandBookTC_Level(Clone)/main"));
        NoErrors();
    }

    [Fact]
    public void TappedDecorationsPlayTheirAnimationOrMove()
    {
        Enter();
        Tap(Find("Decorations/deco_Spine"));
        var spine = Find("Decorations/deco_Spine/skeleton").GetComponent<Spine.Unity.SkeletonAnimation>();
        Assert.Equal("play", spine.AnimationName);
        Tap(Find("Decorations/deco_Figure/main/content"));
        var armature = Find("Decorations/deco_Figure/armature").GetComponent<DragonBones.UnityArmatureComponent>();
        Assert.Equal("play", armature.animation.lastAnimationName);
        // The cloud's x is recorded before its tap so both its move and its return can be measured
        // from it.
        Transform cloud = Find("Decorations/deco_Cloud/cloud").transform;
        float x = cloud.localPosition.x;
        Tap(Find("Decorations/deco_Cloud"), 1.1f);
        // Within 1.1 s the cloud has moved 2 units to the right; the check is to three decimal
        // places because the position is a float at the end of a tween.
        Assert.Equal(x + 2, cloud.localPosition.x, 3);
        StandIn.Run(2);
        // About 2 s after their taps, the spine and armature decorations have gone from play back
        // to idle.
        Assert.Equal("idle", spine.AnimationName);
        Assert.Equal("idle", armature.animation.lastAnimationName);
        StandIn.Run(2);
        // Two seconds more bring the cloud back to its recorded x.
        Assert.Equal(x, cloud.localPosition.x, 3);
        NoErrors();
    }

    [Fact]
    public void TheHoppersShadowShrinksAndFadesWhileItRises()
    {
        Enter();
        var jumper = Find("Decorations/deco_Jumper").GetComponent<JumpController>();
        Transform body = jumper.mainObj.transform;
        float last = body.localPosition.y;
        // Steps at 60 frames per second for at most 20 s and stops once the body is above 0 and
        // lower than in the previous frame, which is just past the peak.
        for (int frame = 0; frame < 20 * 60 && !(last > 0 && body.localPosition.y < last); frame++)
        {
            last = body.localPosition.y;
            StandIn.Run(1 / 60f);
        }
        // at the peak (or one frame past it, as it starts down): shrunk to 0.6 and faded to 0.4
        Assert.InRange(jumper.shadow.transform.localScale.x, 0.6f, 0.7f);
        Assert.InRange(jumper.sprite_shadow.color.a, 0.4f, 0.5f);
        NoErrors();
    }

    /// <summary>Taps the first specialties on show, one after another, and lets them land in the tray.</summary>
    static CollectElement[] Collect(int count)
    {
        // Grouping by specialty ID and keeping the first of each makes every taken element a
        // different specialty; Collect(2) taps one element from each of the first two IDs shown.
        CollectElement[] got = Specialties().GroupBy(e => e.collectItemSpecialID).Select(g => g.First()).Take(count).ToArray();
        foreach (CollectElement e in got) Tap(e.ElementContent.gameObject, 0.05f);
        // One wait after the last tap lets every flight land before the tray or the finish is
        // checked.
        StandIn.Run(1.2f);
        return got;
    }

    [Fact]
    public void FinishingAsksThenListsTheFindsAndCollectingStoresThemAndGoesHome()
    {
        Enter();
        CollectElement[] got = Collect(2);
        Click("PassCollectBox/btn_PreFinish");
        Assert.Equal("确定要结束探索吗？", TextOf("PreFinishGameISSureTC(Clone)/main/txt_Get"));
        Click("PreFinishGameISSureTC(Clone)/main/obj_Get");
        // Each find gets its own result row, item0 and then item1, with its sprite, the count X 1
        // and the new badge; no item2 row exists.
        for (int i = 0; i < 2; i++)
        {
            Transform source = Find($"SettlementResultTC(Clone)/obj_Show/item{i}/img_Source").transform;
            Assert.Equal("DH_specialty_" + got[i].collectItemSpecialID, source.GetComponent<Image>().sprite.name);
            Assert.Equal("X 1", source.Find("txt_Count").GetComponent<Text>().text);
            Assert.True(source.Find("img_New").gameObject.activeSelf);
        }
        Assert.Null(StandIn.Find("SettlementResultTC(Clone)/obj_Show/item2/img_Source"));
        // Collecting returns to the Hall, and the warehouse then holds one of each find while the
        // level data lists each ID as collected.
        Click("SettlementResultTC(Clone)/obj_Show/btn_Get", 1);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        foreach (CollectElement e in got)
        {
            Assert.Equal(1, Save.WareHourseDataAsset.GetItemCount(e.collectItemSpecialID));
            Assert.Contains(e.collectItemSpecialID, Save.LevelDataAsset.GetLevelDataForID(0).AlreadyCollectedSpecialProductsIDs);
        }
        NoErrors();
    }

    [Fact]
    public void GoodsThatDoNotFitAreGivenUpOrStoredByAd()
    {
        // The warehouse is filled to one below capacity with item 7, so of the next two finds only
        // one fits.
        Enter(0, s => s.WareHourseDataAsset.ADDItemsSingle(7, s.WareHourseDataAsset.WarehourseCount - 1));
        int capacity = Save.WareHourseDataAsset.WarehourseCount;
        // Collects count distinct specialties and clicks through finish, confirm and collect, so
        // the overflow popup is the next thing on screen.
        void FinishWith(int count)
        {
            Collect(count);
            Click("PassCollectBox/btn_PreFinish");
            Click("PreFinishGameISSureTC(Clone)/main/obj_Get");
            Click("SettlementResultTC(Clone)/obj_Show/btn_Get");
        }
        FinishWith(2);
        // The overflow popup lists only the one good that did not fit.
        Assert.Equal("X 1", TextOf("SignInWareHouseTC(Clone)/main/item0/_sourceImg/txt"));
        Assert.Null(StandIn.Find("SignInWareHouseTC(Clone)/main/item1/_sourceImg"));
        Click("SignInWareHouseTC(Clone)/main/btn_GiveUp", 1);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        // Giving up keeps what fitted, which brings use up to exactly capacity.
        Assert.Equal(capacity, Save.WareHourseDataAsset.WarehourseUseCount());

        // The second run starts with the warehouse full, so its single find goes straight to the
        // popup; watching the ad stores it beyond capacity, giving capacity + 1.
        EnterFromHall(0);
        CollectElement got = Specialties()[0];
        FinishWith(1);
        Assert.Equal("DH_specialty_" + got.collectItemSpecialID, Find("SignInWareHouseTC(Clone)/main/item0/_sourceImg").GetComponent<Image>().sprite.name);
        Click("SignInWareHouseTC(Clone)/main/btn_AD");
        Click("SignInWareHouseTC(Clone)/SignInSucTC/main/btn_BackHome", 1);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        Assert.Equal(capacity + 1, Save.WareHourseDataAsset.WarehourseUseCount());
        NoErrors();
    }

    /// <summary>
    /// Path prefix of the timed-task model in the first tray slot; tests append child paths such as
    /// rect_Times/txt_Time.
    /// </summary>
    const string Slot = "PassCollectBox/items/item0/main/obj_JMModel/";

    /// <summary>Takes a task from its character; it claims the first tray slot and its time starts.</summary>
    static AT_TaskBase TakeTask()
    {
        // The tap is followed by a 1 s run, so the task's countdown has already started when the
        // component is returned.
        Tap(Find("Level_DH/AT_IssueTask_FSS_DH/npc/main/content"), 1);
        return Find("Level_DH/AT_IssueTask_FSS_DH").GetComponent<AT_TaskBase>();
    }

    [Fact]
    public void ATimedSlotCountsDownAndAtZeroAnAdGivesMoreTime()
    {
        Enter();
        AT_TaskBase task = TakeTask();
        // The 1 s wait after taking the task has used one second, so a finishTime of 30 reads 29s.
        Assert.Equal(task.finishTime - 1 + "s", TextOf(Slot + "rect_Times/txt_Time"));
        // Running the full finishTime from there reaches zero and opens the add-time popup showing
        // the task's head icon.
        StandIn.Run(task.finishTime);
        Assert.Equal("0s", TextOf(Slot + "rect_Times/txt_Time"));
        Assert.Equal("DH_head_" + task.achievementID, Find("FailIsAddTimeTC(Clone)/main/img_HeadIcon").GetComponent<Image>().sprite.name);
        Click("FailIsAddTimeTC(Clone)/main/obj_Fail/btn_SeeAdv", 2.2f);
        Assert.Null(StandIn.Find("FailIsAddTimeTC(Clone)/main"));
        // After the ad the timer restarts from addTime; the range accepts either addTime or one
        // second below it, depending on how the 2.2 s wait falls.
        Assert.InRange(int.Parse(TextOf(Slot + "rect_Times/txt_Time").TrimEnd('s')), task.addTime - 1, task.addTime);
        NoErrors();
    }

    [Fact]
    public void DecliningMoreTimeFailsTheTaskAndFreesItsSlot()
    {
        Enter();
        AT_TaskBase task = TakeTask();
        StandIn.Run(task.finishTime);
        Click("FailIsAddTimeTC(Clone)/main/obj_Fail/btn_Close", 1);
        // Declining fails the task: the slot's task model is removed, and CollectBox no longer
        // reports the achievement as in progress.
        Assert.Null(StandIn.Find(Slot));
        Assert.False(Level.CollectBox.GetIsAchieving(task.achievementID));
        NoErrors();
    }

    [Fact]
    public void AnAdWatchedToTheEndPaysItsRewardAndOneClosedEarlyPaysNothing()
    {
        Enter(0, s => { s.LevelDataAsset.SetIsShowRecommend(true); s.LevelDataAsset.SetRecommendTipsCount(0); });
        Click("RecommendBox/btn_Find");
        // With CloseEarly set, the ad ends before completion, so no hints are granted and today's
        // ad count stays 0.
        AdSdk.AdNetwork.CloseEarly = true;
        Click("RecommCountIsAddTC(Clone)/main/btn_SeeAdv");
        Assert.Equal("0", TextOf("RecommendBox/txt_Count"));
        Assert.Equal(0, Save.PersistenceDataAsset.GetTodaySeeAdCount());

        AdSdk.AdNetwork.CloseEarly = false;
        Click("RecommendBox/btn_Find");
        Click("RecommCountIsAddTC(Clone)/main/btn_SeeAdv");
        // An ad watched to the end grants three hints and counts as one view today.
        Assert.Equal("3", TextOf("RecommendBox/txt_Count"));
        Assert.Equal(1, Save.PersistenceDataAsset.GetTodaySeeAdCount());
        NoErrors();
    }

    [Fact]
    public void FinishingWithATaskUnderWayAsksAboutTheMissingSouvenirAndListsOnlyTheFinds()
    {
        Enter();
        CollectElement got = Collect(1)[0];
        TakeTask();
        Click("PassCollectBox/btn_PreFinish");
        // With a task under way the usual confirm dialog is replaced by one about the missing
        // souvenir, and the results list only the collected specialty.
        Assert.Null(StandIn.Find("PreFinishGameISSureTC(Clone)/main"));
        Click("PreFinishGame_SouIsNotGet_IssueTC(Clone)/main/btn_Sure");
        Assert.Equal("DH_specialty_" + got.collectItemSpecialID, Find("SettlementResultTC(Clone)/obj_Show/item0/img_Source").GetComponent<Image>().sprite.name);
        Assert.Null(StandIn.Find("SettlementResultTC(Clone)/obj_Show/item1/img_Source"));
        NoErrors();
    }

    [Fact]
    public void ATraySlotRisesAndOpensItsSpecialtyCardAndClosingLowersIt()
    {
        Enter();
        CollectElement got = Collect(1)[0];
        Transform main = Find("PassCollectBox/items/item0/main").transform;
        // Clicking the slot raises its main to local y 20 and opens the specialty card; closing
        // the card lowers main back to 0.
        Click("PassCollectBox/items/item0/main/btn");
        Assert.Equal(20, main.localPosition.y, 3);
        Assert.Equal("DH特产" + (got.collectItemSpecialID + 1), TextOf("CollectInfoTC_Level(Clone)/main/txt_Title"));
        Click("CollectInfoTC_Level(Clone)/main/obj_Close");
        Assert.Null(StandIn.Find("CollectInfoTC_Level(Clone)/main"));
        Assert.Equal(0, main.localPosition.y, 3);
        NoErrors();
    }

    [Fact]
    public void WelvoriosFlowerStageIsKeptBetweenVisits()
    {
        const int welvorio = 18;
        // Every city from 1 to 18 is unlocked, and GetLevelDataForID is called for each one, with
        // its result unused, before the relaunch.
        Enter(welvorio, s =>
        {
            for (int city = 1; city <= welvorio; city++)
            {
                s.HallDataAsset.AlreadyUnlockCitysIDs.Add(city);
                s.LevelDataAsset.GetLevelDataForID(city);
            }
        });
        const string task = "Level_WELVORIO/AT_Task11_QCLLZ_WELVORIO/";
        Assert.NotNull(StandIn.Find(task + "huaState0"));
        // Tapping the element replaces flower state 0 with state 1; leaving and re-entering must
        // show state 1 again.
        Tap(Find(task + "element"));
        Assert.Null(StandIn.Find(task + "huaState0"));
        Assert.NotNull(StandIn.Find(task + "huaState1"));

        Click("Canvas_LevelUI/btn_Back");
        Click("SureBackTC/main/btn_Sure", 1);
        EnterFromHall(welvorio);
        Assert.NotNull(StandIn.Find(task + "huaState1"));
        Assert.Null(StandIn.Find(task + "huaState0"));
        NoErrors();
    }
}
