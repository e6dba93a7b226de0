/*
 * Plays the three city-21 tasks. Each task is started by tapping ele_TC, which opens a pop-up held
 * on the task or found with Get. On success the pop-up must close and finishElement must show. On
 * a failure or timeout that is given up, the pop-up stays closed even when ele_TC is tapped again.
 * Route turns a list of dot indices into point-button presses, and the orb test changes the saved
 * LevelInfo before the level loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>GD (city 21): the dial lock, the route on the dot grid and the orb collection, each from its task's element.</summary>
public class LevelGDTests : LevelPlayTest
{
    const int City = 21;
    [Fact]
    public void TheDialLockOpensFromItsElementAndTheRightCodeCompletesTheTaskWhoseSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_Task00_JQMD_GD>();
        Tap(task.ele_TC);
        Assert.True(task.game.main.activeInHierarchy);
        int[] code = { 1, 7, 5, 8, 7, 1 };
        // Each digit is the number of presses on that dial's button. The presses use a zero wait,
        // so they run back to back.
        for (int i = 0; i < 6; i++)
            for (int n = 0; n < code[i]; n++) Press(task.game.answer[i].btn_Click, 0);
        // The third dial got 5 presses, and its sprite is expected to be named "sprites5".
        Assert.Equal("sprites5", task.game.answer[2].btn_Click.image.sprite.name);
        StandIn.Run(4.6f);
        Assert.False(task.game.main.activeInHierarchy);
        Assert.True(task.finishElement.MainObj.activeInHierarchy);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[0]);
        NoErrors();
    }

    [Fact]
    public void TheDialLockSkippedByAnAdCompletes()
    {
        EnterCity(City);
        var task = Get<AT_Task00_JQMD_GD>();
        Tap(task.ele_TC);
        Press(task.game.obj_Skip.GetComponent<Button>(), 4.6f);
        Assert.False(task.game.obj_Skip.activeSelf);
        // The skip is expected to set the second dial to "sprites7", which matches digit 7 of the
        // code used in the test above.
        Assert.Equal("sprites7", task.game.answer[1].btn_Click.image.sprite.name);
        Assert.False(task.game.main.activeInHierarchy);
        Assert.True(task.finishElement.MainObj.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void WhenTheDialLocksTimeRunsOutAndNoTimeIsAddedTheTaskFailsAndThePopUpClosesLocked()
    {
        EnterCity(City);
        var task = Get<AT_Task00_JQMD_GD>();
        // Lowering finishTime to 1 before opening lets the 2.5 s wait after the tap run the timer
        // out.
        task.finishTime = 1;
        Tap(task.ele_TC, 2.5f);
        TimeOutGivenUp(2.5f);
        CloseFail();
        Assert.False(task.game.main.activeInHierarchy);
        Assert.False(task.game.answer[0].btn_Click.interactable);
        Tap(task.ele_TC);
        Assert.False(task.game.main.activeInHierarchy);
        NoErrors();
    }

    /// <summary>Dots by grid column and row (x = 4 per column, y = 3 per row), in the order the pop-up makes them.</summary>
    static void Route(Game1_DWQJD_GD game, params int[] dots)
    {
        // Each index selects a child of trans_PointParent by position, so the numbers depend on
        // the order of those children; an index outside the child count makes GetChild throw.
        foreach (int d in dots) Press(game.trans_PointParent.GetChild(d).GetComponent<Game1_Point_DWQJD_GD>().btn_Click, 0.05f);
    }

    [Fact]
    public void ARouteEndingShortOfTheTargetLengthFailsTheRouteTask()
    {
        EnterCity(City);
        var task = Get<AT_Task01_DWQJD_GD>();
        Tap(task.ele_TC);
        // Three dots stop short of the target length. After 2.5 s the fail window is closed,
        // skipBtn is hidden, and ele_TC no longer reopens the pop-up.
        Route(task.game, 21, 26, 32);
        StandIn.Run(2.5f);
        CloseFail();
        Assert.False(task.game.main.activeInHierarchy);
        Assert.False(task.game.skipBtn.activeSelf);
        Tap(task.ele_TC);
        Assert.False(task.game.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void ARouteOfTheTargetLengthCompletesTheRouteTaskWhoseSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_Task01_DWQJD_GD>();
        Tap(task.ele_TC);
        Route(task.game, 9, 2, 1, 0, 6, 7, 8, 13, 14, 20, 26, 32);
        // Twelve dots are pressed, and the distance text must be the string "文本2108" followed by
        // 46.
        Assert.Equal("文本2108" + 46, task.game.txt_DisTance.text);
        StandIn.Run(4.6f);
        Assert.False(task.game.main.activeInHierarchy);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[1]);
        NoErrors();
    }

    [Fact]
    public void OrbsCollectedAreSavedAndTheLastOfTheEightShowsTheOrbTasksReward()
    {
        // The saved LevelInfo is replaced before entering, with six indices in clickList.
        EnterCity(City, s => s.LevelDataAsset.GetLevelDataForID(City).LevelInfo = "{\"clickList\":\"0,1,2,3,4,5\"}");
        var task = Get<AT_Task03_WYJMX_GD>();
        var game = Get<Game2_WYJMX_GD>();
        Tap(task.ele_TC);
        Press(game.balls[0].btn_Ball, 0.05f);
        Press(game.balls[1].btn_Ball, 0.5f);
        // After two more orbs, the saved LevelInfo splits on commas into 8 pieces, against 6
        // pieces in the seeded value.
        Assert.Equal(8, Save.LevelDataAsset.GetLevelDataForID(City).LevelInfo.Split(',').Length);
        Assert.True(task.finishElement.MainObj.activeInHierarchy);
        Click(game.obj_Close.name, 0.5f);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[3]);
        // Instead of NoErrors, this test expects exactly these two logged errors, compared after
        // sorting.
        Assert.Equal(new[] { "Error: 6", "Error: 7" }, StandIn.Errors.OrderBy(e => e));
    }
}
