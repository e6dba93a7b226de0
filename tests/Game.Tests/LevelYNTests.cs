/*
 * Plays the three mini-game tasks of level YN (city 22), each taken from its character with
 * TakeAndOpen and played in its pop-up panel. The tests cover JSZ's code wheels, BZX's lit
 * platforms walked in reverse, and TD's three towers stopped on set colours. They also cover a
 * fail followed by a retry or by giving up, a skip by ad, and an ad closed early. WaitFor and
 * StopOn drive TD frame by frame. Tasks and panels are fetched with Get, and most tests end with
 * NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// YN: the three mini-game tasks (code lock JSZ, platforms BZX, tower lights TD), each taken from its
/// character, played in its pop-up to the souvenir, failed and retried or given up, and skipped by ad.
/// </summary>
public class LevelYNTests : LevelPlayTest
{
    /// <summary>
    /// City id for EnterCity, Collect and the save lookup.
    /// </summary>
    const int YN = 22;

    /// <summary>Takes the task from its character and opens its pop-up through its trigger.</summary>
    static void TakeAndOpen(AT_IssueTask task, ElementContent trigger)
    {
        Take(task);
        Tap(trigger, 1);
    }

    [Fact]
    public void JSZ_SettingTheCodeOnTheWheelsOpensTheLockAndGivesTheSouvenir()
    {
        EnterCity(YN);
        // These tasks are fetched with Get instead of Task.
        var task = Get<AT_IssueTask_JSZ_YN>();
        var panel = Get<TC_Game2_JSZ_YN>();
        TakeAndOpen(task, task.trigger);
        Assert.True(panel.main.activeSelf);
        // a stored -1 means slot 4 shows: four clicks reach it
        int[] clicks = { 2, 4, 3, 1, 4 };
        for (int i = 0; i < 5; i++)
            for (int n = 0; n < clicks[i]; n++) Press(panel.buttonImgs[i]);
        // The four-second run lets the lock open and the panel close.
        StandIn.Run(4);
        Assert.False(panel.main.activeSelf);
        Assert.True(task.obj_OpenB.activeSelf);
        Assert.False(task.obj_CloseB.activeSelf);
        Collect(task, YN);
        NoErrors();
    }

    [Fact]
    public void BZX_WalkingTheLitPlatformsBackwardsWins_AWrongOneFallsAndCanBeRetried()
    {
        EnterCity(YN);
        var task = Get<AT_IssueTask_BZX_YN>();
        var panel = Get<TC_Game3_BZX_YN>();
        TakeAndOpen(task, task.trigger);
        // The thirteen seconds after Start cover the platforms being shown, and panel.orderList
        // then holds the lit indexes.
        Click("TC_Game3_BZX_YN/main/btn_Start", 13);
        // Picks the lowest index from 0 to 15 that is not lit, a wrong platform.
        int wrong = Enumerable.Range(0, 16).First(i => !panel.orderList.Contains(i));
        Press(panel.lights[wrong]);
        StandIn.Run(1.5f);
        // The wrong platform's fall object shows, and the retry hides it again.
        Assert.True(panel.falls[wrong].gameObject.activeSelf);
        FailThen(retry: true);
        Assert.False(panel.falls[wrong].gameObject.activeSelf);
        StandIn.Run(13);
        // After the retry's showing, seven platforms are lit.
        Assert.Equal(7, panel.orderList.Count);
        // Walks from the last lit platform to the first. The loop counts on each right press
        // removing the last entry, otherwise it would never end.
        while (panel.orderList.Count > 0)
        {
            Press(panel.lights[panel.orderList.Last()]);
            StandIn.Run(1.2f);
        }
        StandIn.Run(5);
        // The player must end on finalPos.
        Assert.Equal(panel.finalPos.position, panel.player.transform.position);
        Collect(task, YN);
        NoErrors();
    }

    [Fact]
    public void BZX_GivingUpAfterAFallFailsTheTask()
    {
        EnterCity(YN);
        var task = Get<AT_IssueTask_BZX_YN>();
        var panel = Get<TC_Game3_BZX_YN>();
        TakeAndOpen(task, task.trigger);
        Click("TC_Game3_BZX_YN/main/btn_Start", 13);
        Press(panel.lights[Enumerable.Range(0, 16).First(i => !panel.orderList.Contains(i))]);
        StandIn.Run(1.5f);
        FailThen(retry: false);
        Assert.False(panel.main.activeSelf);
        Assert.False(Save.LevelDataAsset.GetLevelDataForID(YN).SouvenirIsGet[task.achievementID]);
        // Giving up leaves the souvenir untaken and the task no longer in progress.
        Assert.False(MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GetIsAchieving(task.achievementID));
        NoErrors();
    }

    /// <summary>Runs frames until the tower shows the sprite (at most 20 s).</summary>
    static void WaitFor(UnityEngine.UI.Image img, Sprite sprite)
    {
        // Runs at most 600 frames of 1/30 s, then asserts so that a sprite never shown fails the
        // test.
        for (int i = 0; i < 600 && img.sprite != sprite; i++) StandIn.Tick(1 / 30f);
        Assert.Equal(sprite, img.sprite);
    }

    /// <summary>Stops the tower once it shows the sprite.</summary>
    static void StopOn(TC_Game4_TD_YN panel, int tower, Sprite sprite)
    {
        WaitFor(panel.colorImgs[tower], sprite);
        Press(panel.towerBtns[tower]);
    }

    /// <summary>Takes TD and opens its towers, which then cycle their colours.</summary>
    (AT_IssueTask_TD_YN, TC_Game4_TD_YN) OpenTowers()
    {
        EnterCity(YN);
        var task = Get<AT_IssueTask_TD_YN>();
        TakeAndOpen(task, task.trigger);
        // The four-second run lets the towers appear before any stop.
        StandIn.Run(4);
        return (task, Get<TC_Game4_TD_YN>());
    }

    [Fact]
    public void TD_StoppingEachTowerOnItsColourWins()
    {
        var (task, panel) = OpenTowers();
        // The winning stops are colors[3], colors1[4] and colors2[1], one list per tower. Stopping
        // tower 0 shows tower 1.
        StopOn(panel, 0, panel.colors[3]);
        Assert.True(panel.towers[1].activeSelf);
        StopOn(panel, 1, panel.colors1[4]);
        StopOn(panel, 2, panel.colors2[1]);
        StandIn.Run(4);
        Assert.False(panel.main.activeSelf);
        Collect(task, YN);
        NoErrors();
    }

    [Fact]
    public void TD_ARetryAfterAWrongStopNeedsEveryTowerAgain()
    {
        var (task, panel) = OpenTowers();
        StopOn(panel, 0, panel.colors[3]);
        StopOn(panel, 1, panel.colors1[4]);
        // colors2[0] is a wrong stop for tower 2.
        StopOn(panel, 2, panel.colors2[0]);
        FailThen(retry: true);
        // After the retry only towers 0 and 2 are stopped right. Tower 1 is skipped, so the panel
        // stays open and the task unfinished.
        StopOn(panel, 0, panel.colors[3]);
        StopOn(panel, 2, panel.colors2[1]);
        StandIn.Run(4);
        Assert.True(panel.main.activeSelf);
        Assert.False(task.GetAchieveIsFinish());
        NoErrors();
    }

    [Fact]
    public void TD_AWrongStopGivenUpFailsTheTaskAndTheTowerNoLongerOpens()
    {
        var (task, panel) = OpenTowers();
        // colors[0] is a wrong stop for tower 0.
        StopOn(panel, 0, panel.colors[0]);
        FailThen(retry: false);
        Assert.False(panel.main.activeSelf);
        Assert.False(MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GetIsAchieving(task.achievementID));
        // After giving up, tapping the trigger does not reopen the panel.
        Tap(task.trigger);
        Assert.False(panel.main.activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void EachPopupIsSkippedByWatchingAnAd(int game)
    {
        EnterCity(YN);
        // game 2, 3 and 4 select JSZ, BZX and TD, matching the number in each panel's name.
        AT_IssueTask task = game == 2 ? Get<AT_IssueTask_JSZ_YN>() : game == 3 ? Get<AT_IssueTask_BZX_YN>() : (AT_IssueTask)Get<AT_IssueTask_TD_YN>();
        ElementContent trigger = game == 2 ? Get<AT_IssueTask_JSZ_YN>().trigger : game == 3 ? Get<AT_IssueTask_BZX_YN>().trigger : Get<AT_IssueTask_TD_YN>().trigger;
        TakeAndOpen(task, trigger);
        // BZX needs its Start button pressed before its skip button is used.
        if (game == 3) Click("TC_Game3_BZX_YN/main/btn_Start", 1);
        // Builds the skip path, for example game 3 gives "TC_Game3_BZX_YN/main/btn_Skip".
        Click("TC_Game" + game + (game == 2 ? "_JSZ" : game == 3 ? "_BZX" : "_TD") + "_YN/main/btn_Skip", 4);
        Collect(task, YN);
        NoErrors();
    }

    [Fact]
    public void AnAdClosedEarlySkipsNothing()
    {
        EnterCity(YN);
        var task = Get<AT_IssueTask_JSZ_YN>();
        TakeAndOpen(task, task.trigger);
        // CloseEarly makes the ad close early, so the skip is not granted: the panel stays open,
        // the task is still in progress and the lock is not opened.
        AdSdk.AdNetwork.CloseEarly = true;
        Click("TC_Game2_JSZ_YN/main/btn_Skip", 4);
        Assert.True(Get<TC_Game2_JSZ_YN>().main.activeSelf);
        Assert.True(MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GetIsAchieving(task.achievementID));
        Assert.False(task.obj_OpenB.activeSelf);
        NoErrors();
    }
}
