/*
 * Plays level YCL (city 10) through a find task and the YZ, HPJB, JZY, RMH, XMZX and ZZMOT tasks.
 * For HPJB, the ServeDishes helper sends each shown dish to a table chosen by its sibling index.
 * The HPJB tests also check the dish layout that the task stores as JSON under the level's
 * LevelInfo, and how it is restored after a scene reload. JZY passes with or without a failed
 * first guess. Most tests end with Collect and NoErrors.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// YCL: its find tasks played to their souvenirs, the box game of YZ (photo, pop-up, the person who comes
/// out, the box), and the dishes game of HPJB skipped by ad with its table layout saved under the level.
/// </summary>
public class LevelYCLTests : LevelPlayTest
{
    /// <summary>
    /// City id for EnterCity, Collect, PlayToSouvenir and the save lookup.
    /// </summary>
    const int YCL = 10;

    [Theory]
    [InlineData("AT_IssueTask_HASD_YCL")]
    public void FindTasksArePlayedToTheirSouvenir(string task) => PlayToSouvenir(YCL, task);

    [Fact]
    public void YZ_ThePhotoOpensTheBoxGame_ThePersonComesOutAndTheBoxGivesTheSouvenir()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_YZ_YCL>();
        var panel = Get<TC_Game2_YZ_YCL>();
        // The YZ task's trigger stays hidden until the box game is played.
        Assert.False(task.triggerEle.gameObject.activeSelf);
        Tap(task.photo.GetComponent<ElementContent>(), 1);
        Assert.True(panel.main.activeSelf);
        Click("TC_Game2_YZ_YCL/main/btn_Box", 1);
        Assert.False(panel.main.activeSelf);
        Assert.True(task.isTCOver);
        Assert.True(task.tcPhoto.activeSelf);
        Assert.False(task.photo.activeSelf);
        // After the box game, every canvasYes object is on and every canvasNo object is off.
        Assert.True(task.canvasYes.All(i => i.gameObject.activeSelf) && task.canvasNo.All(i => !i.gameObject.activeSelf));
        Assert.True(task.triggerEle.gameObject.activeSelf);
        Take(task);
        Tap(task.ATelements[0].ElementContent);
        Assert.False(task.ATelements[0].ElementContent.Box2D.enabled);
        Collect(task, YCL);
        NoErrors();
    }

    [Fact]
    public void HPJB_SkippedByAdLaysTheDishesOut_TheLayoutIsSavedUnderTheLevelAndRestoredOnTheNextVisit()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_HPJB_YCL>();
        Take(task);
        // The ad skip lays out every dish in imaCai without serving any.
        Press(task.skipButton);
        StandIn.Run(1);
        Assert.True(task.imaCai.All(d => d.gameObject.activeSelf));
        Collect(task, YCL);
        // LevelInfo holds a JSON object, and its "Pos" list must have 8 entries after the skip.
        IList saved = (IList)((IDictionary)MiniJSON.Json.Deserialize(Save.LevelDataAsset.GetLevelDataForID(YCL).LevelInfo))["Pos"];
        Assert.Equal(8, saved.Count);

        SceneManager.LoadScene("YCL");
        StandIn.Run(2);
        task = Task<AT_IssueTask_HPJB_YCL>();
        // After the reload the dishes stay hidden until "restaurant" is tapped, which brings all
        // of them back.
        Assert.False(task.imaCai.Any(d => d.gameObject.activeSelf));
        Tap(Find("restaurant").transform, 1);
        Assert.True(task.imaCai.All(d => d.gameObject.activeSelf));
        NoErrors();
    }

    [Fact]
    public void JZY_TheEightBlinkingItemsThenABubble_AWrongGuessIsRetriedAndTheRetryWins()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_JZY_YCL>();
        Take(task);
        // The wait lets the blinking play out before the eight items are found.
        StandIn.Run(7.5f);
        FindAll(task);
        StandIn.Run(3);
        Tap(task.aT_ClickBubble[0].ElementContent, 1);
        // the guess wins at random the first time (tempRand above 2); a lost one is retried, and the retry always wins
        ChallangeFailTC fail = Get<ChallangeFailTC>();
        // fail may be null if no ChallangeFailTC exists. Only an active mainObj counts as a lost
        // guess.
        if (fail != null && fail.transform.Find("mainObj").gameObject.activeSelf)
        {
            FailThen(retry: true);
            // The retry is played on the second bubble.
            Tap(task.aT_ClickBubble[1].ElementContent, 1);
        }
        Collect(task, YCL);
        NoErrors();
    }

    [Fact]
    public void RMH_AskingTheMakerFourMoreTimesGetsTheWork()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_RMH_YCL>();
        Take(task);
        for (int n = 0; n < 4; n++)
        {
            StandIn.Run(2);
            // Before each of the four asks the task is still in progress and unfinished, so the
            // fourth ask is what completes it.
            Assert.True(Achieving(task) && !task.GetAchieveIsFinish());
            Tap(task.triggerEle.ElementContent);
        }
        Collect(task, YCL);
        NoErrors();
    }

    [Fact]
    public void XMZX_EachPieceTappedAllTheWayToItsPlaceFinishesTheTask()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_XMZX_YCL>();
        Take(task);
        for (int i = 0; i < task.ATelements.Count; i++)
            for (int n = 0; n < task.moveAllCount; n++) Tap(task.ATelements[i].ElementContent, 0.1f);
        // Piece 0 must end on endPos[0].
        Assert.Equal(task.endPos[0].position, task.ATelements[0].transform.position);
        Collect(task, YCL);
        NoErrors();
    }

    [Fact]
    public void ZZMOT_EachPieceTurnedTwiceToUpsideDownCompletesTheTask()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_ZZMOT_YCL>();
        Take(task);
        for (int turn = 0; turn < 2; turn++)
            foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 1.2f);
        Collect(task, YCL);
        NoErrors();
    }

    /// <summary>Serves the dishes one by one: each, once shown, goes to the table its buttons come back for (by its place among the dishes: 3, 3, 2), or to the given wrong one.</summary>
    static void ServeDishes(AT_IssueTask_HPJB_YCL task, int count, int wrongTable = -1)
    {
        // Holds the dishes already sent, so a dish still showing is not sent twice.
        var served = new System.Collections.Generic.List<Transform>();
        for (int k = 0; k < count; k++)
        {
            Transform dish = null;
            // Polls up to 300 frames of 1/30 s (10 s) for a shown dish not yet served.
            for (int f = 0; f < 300 && dish == null; f++) { StandIn.Tick(1 / 30f); dish = task.imaCai.FirstOrDefault(d => d.gameObject.activeSelf && !served.Contains(d)); }
            Assert.NotNull(dish);
            served.Add(dish);
            int s = dish.GetSiblingIndex();
            // Sibling index picks the table: 0–2 go to table 0, 3–5 to table 1, 6 and up to table
            // 2, so index 4 goes to table 1. A wrongTable of 0 or more overrides this.
            int table = wrongTable >= 0 ? wrongTable : s < 3 ? 0 : s < 6 ? 1 : 2;
            // Waits up to another 10 s for the chosen table's button to become enabled before
            // pressing it.
            for (int f = 0; f < 300 && !task.btns[table].enabled; f++) StandIn.Tick(1 / 30f);
            Press(task.btns[table]);
        }
    }

    [Fact]
    public void HPJB_EachDishSentToItsTableFinishesTheTask_TheLayoutIsSaved()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_HPJB_YCL>();
        Take(task);
        ServeDishes(task, 8);
        Collect(task, YCL);
        // A finished game also stores the layout under "Pos".
        Assert.Contains("\"Pos\":[", Save.LevelDataAsset.GetLevelDataForID(YCL).LevelInfo);
        NoErrors();
    }

    [Fact]
    public void HPJB_ADishAtTheWrongTableFailsAndCanBeGivenUp()
    {
        EnterCity(YCL);
        var task = Task<AT_IssueTask_HPJB_YCL>();
        Take(task);
        Transform dish = null;
        // Finds the first dish to be shown, the same dish ServeDishes will pick, since nothing has
        // been served yet.
        for (int f = 0; f < 300 && dish == null; f++) { StandIn.Tick(1 / 30f); dish = task.imaCai.FirstOrDefault(d => d.gameObject.activeSelf); }
        int s = dish.GetSiblingIndex();
        // The wrong table is always different from the right one: index under 3 belongs to table 0
        // and is sent to 2, and every other index belongs to table 1 or 2 and is sent to 0.
        ServeDishes(task, 1, wrongTable: s < 3 ? 2 : 0);
        FailThen(retry: false);
        Assert.False(Achieving(task));
        NoErrors();
    }
}
