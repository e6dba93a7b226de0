/*
 * Plays the city-3 level's tasks and their mini-game panels. Most tasks are started from
 * triggerEle or entry_button, which opens a panel fetched with Get. The tests then cover three
 * outcomes: solving the panel, skipping it by ad, and failing it. Failure leads through
 * CloseFailThen, either retrying by ad to get a reset board or giving up, after which entry_button
 * no longer opens the panel and no souvenir model appears. Merge and Place turn tables of indices
 * into pairs of presses, and Croaking finds the item that belongs to the active call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>HGSPB's own tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelHGSPBTests : LevelPlayTest
{
    const int City = 3;

    // ---------------------------------------------------------------- the incense merge (panel 0)

    static readonly (int, int)[] MergeAll = { (0, 1), (2, 6), (3, 8), (4, 5), (1, 5), (11, 10), (12, 7), (7, 6), (6, 5), (13, 9), (8, 9), (15, 14), (14, 10), (9, 10), (5, 10) };
    /// <summary>
    /// MergeAll above holds 15 pairs of content child indices, and playing them all leaves none of
    /// the 16 tiles active. MergeStuck holds six pairs, after which the board is expected to fail
    /// once 2 s have passed.
    /// </summary>
    static readonly (int, int)[] MergeStuck = { (0, 1), (2, 6), (3, 4), (7, 12), (9, 10), (14, 15) };

    /// <summary>
    /// Presses both tiles of each pair with no wait in between, and only waits 0.5 s after the last
    /// pair.
    /// </summary>
    static void Merge(TC_Game0_XiangShui_HGSPB panel, (int, int)[] moves)
    {
        foreach ((int a, int b) in moves)
        {
            Press(panel.content.GetChild(a), 0);
            Press(panel.content.GetChild(b), 0);
        }
        StandIn.Run(0.5f);
    }

    [Fact]
    public void TheIncenseBoardMergedToTheEndCompletesItsTaskAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_XS_HGSPB>();
        var panel = Get<TC_Game0_XiangShui_HGSPB>();
        Tap(task.entry_button, 1);
        Assert.True(panel.main.activeInHierarchy);
        Merge(panel, MergeAll);
        // Counts active children at indices 0 to 15 of content; zero means every tile has been
        // merged away.
        Assert.Equal(0, Enumerable.Range(0, 16).Count(i => panel.content.GetChild(i).gameObject.activeSelf));
        Press(panel.obj_Close.transform, 1.5f);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[2]);
        NoErrors();
    }

    [Fact]
    public void AStuckIncenseBoardFailsIsRetriedByAdAndThenGivenUp()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_XS_HGSPB>();
        var panel = Get<TC_Game0_XiangShui_HGSPB>();
        Tap(task.entry_button, 1);
        Merge(panel, MergeStuck);
        StandIn.Run(2);
        // Retrying by ad must restore all 16 tiles. Playing MergeStuck again then gives a second
        // failure, which is given up.
        CloseFailThen(retry: true);
        Assert.Equal(16, Enumerable.Range(0, 16).Count(i => panel.content.GetChild(i).gameObject.activeSelf));

        Merge(panel, MergeStuck);
        StandIn.Run(2);
        CloseFailThen(retry: false);
        // No souvenir model may appear under the first pass-collect item after giving up.
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Press(panel.obj_Close.transform, 1);
        Tap(task.entry_button, 1);
        // Once given up, entry_button must no longer open the panel.
        Assert.False(panel.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void TheIncenseBoardIsSkippedByAWatchedAd()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_XS_HGSPB>();
        var panel = Get<TC_Game0_XiangShui_HGSPB>();
        Tap(task.entry_button, 1);
        // Skipping is done by clicking the panel's btn_Skip by path, then waiting 5 s before the
        // panel is closed.
        Click("TC_Game0_XiangShui_HGSPB/main/btn_Skip", 5);
        Press(panel.obj_Close.transform, 1.5f);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[2]);
        NoErrors();
    }

    // ---------------------------------------------------------------- the dial lock (panel 3)

    [Fact]
    public void TheDialLockOpensOnItsCodeAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_GC_HGSPB>();
        var panel = Get<TC_Game3_GuiCui_HGSPB>();
        Tap(task.entry_button, 1);
        Assert.True(panel.main.activeInHierarchy);
        int[] code = { 5, 1, 3, 7 };
        // Each digit is the number of presses on that button, with no wait between presses.
        for (int i = 0; i < 4; i++)
            for (int k = 0; k < code[i]; k++) Press(panel.buttons[i], 0);
        // The test waits 4 s after the last press before expecting the panel to close on its own.
        StandIn.Run(4);
        Assert.False(panel.main.activeInHierarchy);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void TheDialLockIsSkippedByAWatchedAd()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_GC_HGSPB>();
        var panel = Get<TC_Game3_GuiCui_HGSPB>();
        Tap(task.entry_button, 1);
        SkipByAd(panel);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    // ---------------------------------------------------------------- the sorting game (panel 2)

    static void Place(TC_Game2_AnShunLaRan_HGSPB panel, params int[] targets)
    {
        // Slot 0 is null, so targets are numbered 1 to 3; passing 0 would press a null button.
        Button[] target = { null, panel.target_btn1, panel.target_btn2, panel.target_btn3 };
        foreach (int t in targets)
        {
            // Each placement is selete_btn followed by the chosen target.
            Press(panel.selete_btn, 0);
            Press(target[t], 0);
        }
        StandIn.Run(0.5f);
    }

    [Fact]
    public void TheSortingGameIsOpenedOnlyOnceTakenAndItsPhoneCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ASLR_HGSPB>();
        var panel = Get<TC_Game2_AnShunLaRan_HGSPB>();
        Tap(task.entry_button, 1);
        // Before triggerEle has taken the task, entry_button must not open the panel.
        Assert.False(panel.main.activeInHierarchy);
        Tap(task.triggerEle, 3);
        Tap(task.entry_button, 1);
        Assert.True(panel.main.activeInHierarchy);
        // Six placements go two each on targets 3, 2 and 1, after which the phone must be shown.
        Place(panel, 3, 3, 2, 2, 1, 1);
        Assert.True(panel.phone.gameObject.activeInHierarchy);
        Press(panel.phone, 1);
        Press(panel.obj_Close.transform, 4);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AWrongPlaceFailsTheSortingGameRetriedByAdThenGivenUp()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ASLR_HGSPB>();
        var panel = Get<TC_Game2_AnShunLaRan_HGSPB>();
        Tap(task.triggerEle, 3);
        Tap(task.entry_button, 1);
        // Placing on 3 and then 1 fails. After the ad retry, child 5 of content1 must be shown
        // again.
        Place(panel, 3, 1);
        StandIn.Run(2);
        CloseFailThen(retry: true);
        Assert.True(panel.content1.GetChild(5).gameObject.activeSelf);

        // A single placement on target 1 after the retry fails again, and this time it is given
        // up.
        Place(panel, 1);
        StandIn.Run(2);
        CloseFailThen(retry: false);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Press(panel.obj_Close.transform, 1);
        Tap(task.entry_button, 1);
        Assert.False(panel.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void TheSortingGameIsSkippedByAWatchedAd()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ASLR_HGSPB>();
        Tap(task.triggerEle, 3);
        Tap(task.entry_button, 1);
        Click("TC_Game2_AnShunLaRan_HGSPB/main/btn_Skip", 5);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    // ---------------------------------------------------------------- the stove (panel 1)

    [Fact]
    public void TheStoveHeatedToExactly38DegreesCompletesItsTaskAndTheWindowClosesOnlyOnceItsSouvenirIsTaken()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YH_HGSPB>();
        var panel = Get<TC_Game1_YinHua_HGSPB>();
        Tap(task.triggerEle, 3);
        Tap(task.entry_button, 1);
        Assert.True(panel.main.activeInHierarchy);
        // Flame presses 0, 0, 1, 2 and 3 are expected to reach 38 degrees.
        foreach (int flame in new[] { 0, 0, 1, 2, 3 }) Press(panel.fire_button[flame], 0.1f);
        // The expected bar height is 80 + 170 × 38 / 60 ≈ 187.67, checked to one decimal place, so
        // 187.7.
        Assert.Equal(80 + 170f * 38 / 60, panel.degrees.sizeDelta.y, 1);
        // The first close, made while the success tip is still up, must leave the panel open. The
        // tip is dismissed with zhezhao and the souvenir is taken before the second close hides
        // it.
        Press(panel.obj_Close.transform, 1);
        Assert.True(panel.main.activeInHierarchy);
        Click("SucTellTC(Clone)/zhezhao", 2);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[3]);
        Press(panel.obj_Close.transform, 1);
        Assert.False(panel.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void TheStoveIsSkippedByAWatchedAd()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YH_HGSPB>();
        var panel = Get<TC_Game1_YinHua_HGSPB>();
        Tap(task.triggerEle, 3);
        Tap(task.entry_button, 1);
        Click("TC_Game1_YinHua_HGSPB/main/btn_Skip", 4);
        Click("SucTellTC(Clone)/zhezhao", 2);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[3]);
        NoErrors();
    }

    // ---------------------------------------------------------------- the frog calls

    static AT_TaskItem Croaking(AT_IssueTask_JC_HGSPB task) => task.ATelements[task.chats.FindIndex(c => c.gameObject.activeSelf)];

    [Fact]
    public void TheFrogCroakingAtTheFourthCallTappedCompletesTheFrogTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JC_HGSPB>();
        Tap(task.triggerEle, 1);
        StandIn.Run(12.5f);
        // Croaking picks the task item at the index of the first active chat. FindIndex returns -1
        // when no chat is active, and indexing ATelements with -1 throws.
        Tap(Croaking(task), 1);
        Assert.DoesNotContain(task.chats, c => c.gameObject.activeSelf);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AFrogTappedBeforeTheFourthCallFailsTheFrogTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JC_HGSPB>();
        Tap(task.triggerEle, 1);
        // Tapping after only 3.5 s, against 12.5 s in the passing test, is what makes this tap
        // come before the fourth call.
        StandIn.Run(3.5f);
        Tap(Croaking(task), 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        // After the failure the trigger's WMark is shown again.
        Assert.True(task.triggerEle.WMark.activeSelf);
        NoErrors();
    }

    // ---------------------------------------------------------------- the peanut and the feather

    [Fact]
    public void ThePeanutGrowsAStageEachVisitAndOnlyTheGrownOneCountsToCompleteItsTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YPXD_HGSPB>();
        // On the first visit peanut6[0] is the stage shown. Tapping ATelements[6] then leaves the
        // count at "0/7" and saves gametimes 1.
        Assert.True(task.peanut6[0].gameObject.activeSelf);
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[6], 1);
        Assert.Equal("0/7", SlotCount);
        Assert.Contains("\"gametimes\":1", Save.LevelDataAsset._AllLevelDatas[0].LevelInfo);

        // Entering again with gametimes already 2 shows peanut6[2]; on this visit every item
        // counts, so the task completes.
        EnterCity(City, save => save.LevelDataAsset._AllLevelDatas[0].LevelInfo = "{\"gametimes\":2}");
        task = Get<AT_IssueTask_YPXD_HGSPB>();
        Assert.True(task.peanut6[2].gameObject.activeSelf);
        Tap(task.triggerEle, 3);
        foreach (AT_TaskItem item in task.ATelements) Tap(item, 0.5f);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheHiddenFeatherIsRevealedByItsFirstTapAndCountedByTheNext()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KLNL_HGSPB>();
        Tap(task.triggerEle, 3);
        for (int i = 0; i < 7; i++) Tap(task.ATelements[i], 0.5f);
        // The eighth item's first tap leaves the count at 7/8 and moves the item to (5, 5.6, 0).
        // Only the second tap counts it.
        Tap(task.ATelements[7], 1);
        Assert.Equal("7/8", SlotCount);
        Assert.Equal(new Vector3(5f, 5.6f, 0), task.ATelements[7].transform.localPosition);
        Tap(task.ATelements[7], 1);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheHidingItemsOfTheWaterTaskStopWhenTheLevelIsLeft()
    {
        EnterCity(City);
        StandIn.Run(1);
        // Leaves the level through btn_Back and the confirm button. Hall must be the active scene,
        // and 12 more seconds there must log no errors.
        Click("btn_Back");
        Click("SureBackTC/main/btn_Sure", 3);
        Assert.Equal("Hall", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        StandIn.Run(12);
        NoErrors();
    }
}
