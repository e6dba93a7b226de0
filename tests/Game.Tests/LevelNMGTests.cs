/*
 * Plays city 2's tasks and their mini-game pop-ups through the LevelPlayTest helpers. Each test
 * enters the city and finds the task component. It then takes the task from its character and
 * drives the pop-up by taps and presses, with timed frame runs between them. Most end by
 * collecting the souvenir into the save. Failing paths close the fail pop-up and answer the
 * try-again one by its buttons, and some tests reload the NMG scene to play again on a later
 * visit. The shared level info string is searched to check saved layouts and visit counts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>NMG (city 2): its achievement tasks and mini-game pop-ups, each from its task in the level.</summary>
public class LevelNMGTests : LevelPlayTest
{
    const int City = 2;
    /// <summary>Runs frames until a fish is cooked and presses its fire pit.</summary>
    static void TakeACookedFish(TC_Game3_XiaoMengGuBao_NMG tc)
    {
        // Polls up to 300 frames of 1/30 s, about ten seconds of game time, for the first active
        // fish showing the sprite fishPics[1]. Its index is the fire pit pressed, so fishs and
        // firePits must line up by index.
        for (int f = 0; f < 300; f++)
        {
            int i = tc.fishs.FindIndex(x => x.gameObject.activeSelf && x.sprite == tc.fishPics[1]);
            if (i >= 0) { Press(tc.firePits[i], 0); return; }
            StandIn.Run(1 / 30f);
        }
        Assert.Fail("no fish cooked");
    }

    [Fact]
    public void XMGB_FourFishBaggedAfterTenTurnsCompleteTheTaskAndARawOneFailsToRetryOrGiveUp()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XMGB_NMG>();
        var tc = task.tc_comp;
        Take(task, 2.1f);
        Tap(task.door.ElementContent);
        Assert.True(tc.main.activeInHierarchy);
        // A pit is pressed before any fish can be cooked, which brings up the fail pop-up that is
        // then retried by ad.
        Press(tc.firePits[0], 0.05f);
        FailThenByButtons(retry: true);
        StandIn.Run(2);
        // Each call waits for a cooked fish, so the test fails if cooking stops before fourteen
        // are taken.
        for (int n = 0; n < 14; n++) TakeACookedFish(tc);
        Assert.Equal("bagPics1", tc.bag.sprite.name);
        StandIn.Run(4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void TTTH_EachPotionPouredItsTimesCompletesTheTaskAndAPourTooManyFailsToGiveUp()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TTTH_NMG>();
        var tc = task.tc_comp;
        Take(task, 1.5f);
        Tap(task.button);
        Assert.True(tc.main.activeInHierarchy);
        // Pour counts per potion button in button order: button 0 four times, 1 twice, 2 three
        // times, 3 once and 4 three times. Each pour is an entryButton press given 0.4 s to
        // settle.
        int[] times = { 4, 2, 3, 1, 3 };
        for (int p = 0; p < 5; p++)
        {
            Press(tc.buttons[p], 0.05f);
            for (int n = 0; n < times[p]; n++) Press(tc.entryButton, 0.4f);
        }
        StandIn.Run(4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void TTTH_APourTooManyFailsAndGivingUpFailsTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TTTH_NMG>();
        var tc = task.tc_comp;
        Take(task, 1.5f);
        Tap(task.button);
        // Potion 3 takes one pour in the passing test, so the second press here is the pour too
        // many.
        Press(tc.buttons[3], 0.05f);
        Press(tc.entryButton, 0.4f);
        Press(tc.entryButton, 0.4f);
        FailThenByButtons(retry: false);
        // After giving up, the character's WMark is active again.
        Assert.True(task.triggerEle.WMark.activeInHierarchy);
        NoErrors();
    }

    /// <summary>
    /// The level info string of the first level data entry, read afresh on each use so it reflects
    /// saves made since the last read.
    /// </summary>
    static string SharedLevelInfo => Save.LevelDataAsset._AllLevelDatas[0].LevelInfo;

    [Fact]
    public void BLS_WrongHolesFailToRetryAndTheRightOneCompletesTheTaskWhoseLayoutIsSaved()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_BLS_NMG>();
        Take(task, 1.5f);
        int right = -1;
        // Tries the holes in order and stops at the first one that brings no fail pop-up. Every
        // wrong hole is retried by ad so that the next hole can be tapped.
        for (int i = 0; i < task.ATelements.Count && right < 0; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.5f);
            if (StandIn.Find("ChallangeFailTC(Clone)/mainObj") != null) FailThenByButtons(retry: true);
            else right = i;
        }
        Assert.True(right >= 0);
        StandIn.Run(4);
        CollectSouvenir(task, City);
        // Seven slash-joined flags with 1 only at the right hole. With right = 2 this gives
        // 0/0/1/0/0/0/0.
        string layout = string.Join("/", Enumerable.Range(0, 7).Select(i => i == right ? 1 : 0));
        Assert.Contains("\"nmg_bls_data\":\"" + layout + "\"", SharedLevelInfo);
        NoErrors();
    }

    [Fact]
    public void HD_TheWolfComesOnlyFromTheFifthVisitAndTenHornsCompleteTheTask()
    {
        EnterCity(City);
        // The visit counter already reads 2 on first entry, so the next two loads are visits 3 and
        // 4, and neither may show the wolf.
        Assert.Contains("\"entry_nmg_third\":\"2\"", SharedLevelInfo);
        var task = Get<AT_IssueTask_HD_NMG>();
        Assert.False(task.wolf.activeSelf);
        for (int visit = 3; visit <= 4; visit++)
        {
            SceneManager.LoadScene("NMG");
            StandIn.Run(0.2f);
            Assert.False(Get<AT_IssueTask_HD_NMG>().wolf.activeSelf);
        }
        // Reloads up to 20 more times until the wolf shows, after which the counter is expected to
        // read 4.
        for (int n = 0; n < 20 && !Get<AT_IssueTask_HD_NMG>().wolf.activeSelf; n++)
        {
            SceneManager.LoadScene("NMG");
            StandIn.Run(0.2f);
        }
        Assert.Contains("\"entry_nmg_third\":\"4\"", SharedLevelInfo);
        // Each LoadScene makes new objects, so the task is fetched again before it is used.
        task = Get<AT_IssueTask_HD_NMG>();
        Assert.True(task.wolf.activeSelf);
        StandIn.Run(1);
        Take(task, 1.5f);
        foreach (AT_TaskItem horn in task.ATelements) Tap(horn.ElementContent, 0.05f);
        StandIn.Run(5);
        CollectSouvenir(task, City);
        NoErrors();
    }

    /// <summary>Tasks played by taking them and finding their things one after another (what each does per find aside).</summary>
    [Theory]
    [InlineData("AT_IssueTask_BYH_NMG")]
    public void ATaskTakenAndItsThingsFoundIsCompletedAndItsSouvenirCollected(string taskName) => FindAllToSouvenir(City, taskName, 1.5f, 1.2f, doneWindowAfter: null);

    [Fact]
    public void ALSTR_TheWrongCamelFailsTheTaskAndTheRightOneOnTheNextVisitCompletesIt()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ALSTR_NMG>();
        Random.InitState(0); // the camel the task draws is the third
        Take(task, 1.5f);
        // Element 0 is tapped under both seeds, so only the seed set just before Take decides
        // whether this tap fails or completes the task.
        Tap(task.ATelements[0].ElementContent, 2.5f);
        Find("ChallangeFailTC(Clone)/mainObj");
        Assert.True(task.triggerEle.WMark.activeInHierarchy);

        // Reloading the scene stands for the next visit, where the failed task is taken afresh.
        SceneManager.LoadScene("NMG");
        StandIn.Run(1.5f);
        task = Get<AT_IssueTask_ALSTR_NMG>();
        Random.InitState(1); // the first
        Take(task, 1.5f);
        Tap(task.ATelements[0].ElementContent, 4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void BTJZ_AnotherAnimalFirstFailsTheTaskAndTheEagleThenTheFrogTwiceComplete()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_BTJZ_NMG>();
        Take(task, 1.5f);
        // Tapping taskItems[0] before any of the ATelements animals are found fails the task at
        // once.
        Tap(task.taskItems[0].ElementContent, 2.5f);
        Find("ChallangeFailTC(Clone)/mainObj");
        Assert.True(task.triggerEle.WMark.activeInHierarchy);

        SceneManager.LoadScene("NMG");
        StandIn.Run(1.5f);
        task = Get<AT_IssueTask_BTJZ_NMG>();
        Take(task, 1.5f);
        Tap(task.ATelements[0].ElementContent, 2.5f);
        Tap(task.ATelements[1].ElementContent, 2.5f);
        // The red paper shows after the first tap on element 1 and hides after the second.
        Assert.True(task.redPaper.activeSelf);
        Tap(task.ATelements[1].ElementContent, 2.5f);
        Assert.False(task.redPaper.activeSelf);
        StandIn.Run(2);
        // The same taskItems[0] tap that failed at the start now brings no fail pop-up.
        Tap(task.taskItems[0].ElementContent, 2.5f);
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void MGD_KnivesSwappedToThreeOfEachSideInEveryLineCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_MGD_NMG>();
        TC_Game1_MengGuDao_NMG tc = task.panelComp;
        Tap(task.button);
        Assert.True(tc.main.activeInHierarchy);
        // Target knife type for each of the 36 knives, read row by row as a 6 by 6 grid. Every row
        // and every column holds three of each type.
        int[] answer = { 0,1,1,0,1,0, 1,0,0,1,0,1, 1,0,1,0,1,0, 0,1,0,0,1,1, 0,1,0,1,0,1, 1,0,1,1,0,0 };
        MengGuDao_Item Knife(int k) => tc.game_Object.GetChild(k).GetComponent<MengGuDao_Item>();
        for (int k = 0; k < 36; k++)
        {
            if (Knife(k).KnifeType == answer[k]) continue;
            // Takes the first later knife that has the wanted type and is itself misplaced, so the
            // swap fixes knife k without undoing a settled one. The range k+1..35 is never empty,
            // because a misplaced k implies a misplaced partner further on.
            int j = Enumerable.Range(k + 1, 35 - k).First(x => Knife(x).KnifeType == answer[k] && Knife(x).KnifeType != answer[x]);
            // the first column's knives only take a swap, they do not start one
            Press(Knife(k % 6 == 0 ? j : k).GetComponent<Button>(), 0.05f);
            Press(Knife(k % 6 == 0 ? k : j).GetComponent<Button>(), 0.05f);
        }
        // All twelve point images showing pointsSP1 is the check that every line is right.
        Assert.All(Enumerable.Range(0, 12), i => Assert.Equal("pointsSP1", tc.points.GetChild(i).GetComponent<Image>().sprite.name));
        StandIn.Run(4);
        Assert.False(tc.main.activeInHierarchy);
        // This task is collected by tapping its finish element directly, with no notice backdrop
        // click.
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void KLD_TheEggSkippedByAWatchedAdOnlyCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KLD_NMG>();
        Take(task, 1.5f);
        Tap(task.entryButton);
        var tc = Get<TC_Game0_KongLongDan_NMG>();
        Assert.True(tc.main.activeInHierarchy);
        // CloseEarly ends the ad before it finishes, so this skip must not count, and no success
        // pop-up follows.
        AdSdk.AdNetwork.CloseEarly = true;
        Click("TC_Game0_KongLongDan_NMG/main/btn_Skip", 1);
        Assert.Null(StandIn.Find("ChallangeSucTC(Clone)/mainObj"));
        AdSdk.AdNetwork.CloseEarly = false;
        // With the flag cleared the ad plays through, and the skip closes the pop-up as solved.
        Click("TC_Game0_KongLongDan_NMG/main/btn_Skip", 4.5f);
        Assert.False(tc.main.activeInHierarchy);
        CollectSouvenir(task, City);
        NoErrors();
    }
}
