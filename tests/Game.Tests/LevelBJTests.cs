/*
 * Plays the city-6 tasks. Each test enters the city, gets the task, takes it from its character
 * with Take, and opens the mini-game pop-up by tapping its entry. It then drives the game with
 * Press on its buttons and StandIn.Run to let simulated time pass. Each test ends by checking the
 * pop-up state and then either collects the reward with CollectReward or dismisses the failure
 * with CloseFail. Timeout tests lower finishTime before Take so the task runs out within a few
 * simulated seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>BJ (city 6): the tasks that play a mini-game pop-up, each taken from its character.</summary>
public class LevelBJTests : LevelPlayTest
{
    /// <summary>
    /// The city index is passed to EnterCity, CollectReward and SouvenirsOf.
    /// </summary>
    const int City = 6;
    [Fact]
    public void TheDivingBubblesAllPoppedCompleteTheTaskAndThePopUpCannotCloseUntilTheRewardIsTaken()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZLYYY_BJ>();
        var nc = task.tC_Game1_NC_BJ;
        Take(task);
        Tap(task.transform.Find("entry_NC").GetComponent<ElementContent>());
        Assert.True(nc.main.activeInHierarchy);
        Assert.True(nc.skipButton.gameObject.activeInHierarchy);
        // Every bubble is pressed, then 3.5 s pass. After that the close button must stay locked
        // and the skip button hidden until the reward is collected.
        foreach (Button b in nc.paopao) Press(b, 0.05f);
        StandIn.Run(3.5f);
        Assert.False(nc.obj_Close.GetComponent<Button>().interactable);
        Assert.False(nc.skipButton.gameObject.activeSelf);
        CollectReward(task, City);
        Assert.True(nc.obj_Close.GetComponent<Button>().interactable);
        NoErrors();
    }

    [Fact]
    public void TheDivingGameSkippedByAnAdCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZLYYY_BJ>();
        Take(task);
        Tap(task.transform.Find("entry_NC").GetComponent<ElementContent>());
        // The skip button alone must finish the game; isTriggerTask turning false shows the task
        // left its in-progress state.
        Press(task.tC_Game1_NC_BJ.skipButton, 1);
        Assert.False(task.isTriggerTask);
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void TheCloisonneIsDrawnWiredAndColouredInThreeVisitsToTheShopAndCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JTL_BJ>();
        Take(task);
        Tap(task.elementContent_JTL);
        Assert.True(task.tC_Game2_JTLHZ_BJ.main.activeInHierarchy);
        // First visit: all line buttons pressed. Within a second the pop-up must close and a chat
        // opens whose text starts with the given key.
        foreach (Button b in task.tC_Game2_JTLHZ_BJ.btn_Lines) Press(b, 0.05f);
        StandIn.Run(1);
        Assert.False(task.tC_Game2_JTLHZ_BJ.main.activeInHierarchy);
        Assert.StartsWith("文本705", Find("ATTriggerChatModel(Clone)/main/img_di/txt_content").GetComponent<Text>().text);

        Tap(task.elementContent_JTL);
        foreach (Button b in task.tC_Game2_JTLPT_BJ.btn_Wires) Press(b, 0.05f);
        StandIn.Run(1);
        // After the second visit both entries of tcOver must be true, marking the first two steps
        // done.
        Assert.Equal(new[] { true, true }, task.tcOver);

        Tap(task.elementContent_JTL);
        var dl = task.tC_Game2_JTLDL_BJ;
        Assert.True(dl.main.activeInHierarchy);
        // For each cell, the test first picks the colour button whose index is that cell's entry
        // in cellColors, then presses the cell. So cell i is given colour cellColors[i].
        for (int i = 0; i < dl.btn_Cells.Length; i++)
        {
            Press(dl.btn_Colors[dl.cellColors[i]], 0.05f);
            Press(dl.btn_Cells[i], 0.05f);
        }
        CollectReward(task, City);
        NoErrors();
    }

    /// <summary>The first two steps of the cloisonné, each in its own visit to the shop.</summary>
    static void DrawAndWire(AT_IssueTask_JTL_BJ task)
    {
        // Shorter waits than the full test use between the steps. The third step is left for the
        // caller to play or to fail.
        Tap(task.elementContent_JTL);
        foreach (Button b in task.tC_Game2_JTLHZ_BJ.btn_Lines) Press(b, 0.05f);
        StandIn.Run(0.5f);
        Tap(task.elementContent_JTL);
        foreach (Button b in task.tC_Game2_JTLPT_BJ.btn_Wires) Press(b, 0.05f);
        StandIn.Run(0.5f);
    }

    [Fact]
    public void AWrongColourFailsTheCloisonneTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JTL_BJ>();
        Take(task);
        DrawAndWire(task);
        Tap(task.elementContent_JTL);
        var dl = task.tC_Game2_JTLDL_BJ;
        // Colour 1 is pressed on cell 0 as the wrong colour. 2.5 s then passes so the failure
        // window is up before CloseFail.
        Press(dl.btn_Colors[1], 0.05f);
        Press(dl.btn_Cells[0], 2.5f);
        CloseFail();
        Assert.False(dl.main.activeInHierarchy);
        // After the failure the task's souvenir must not be recorded.
        Assert.False(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void TheSYRTGPiecesAllPlacedCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_SYRTG_BJ>();
        Take(task);
        Tap(task.elementContent_SYRTG);
        var game = task.tC_Game4_SYRTG_BJ;
        Assert.True(game.main.activeInHierarchy);
        foreach (Button b in game.btn_Items) Press(b, 0.05f);
        CollectReward(task, City);
        Assert.False(game.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void WhenTheSYRTGTimeRunsOutThePopUpClosesAndItsEntryGoes()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_SYRTG_BJ>();
        // finishTime is set before Take so the one-second limit applies to this run of the task.
        task.finishTime = 1;
        Take(task);
        // The two seconds after the tap run past the limit while the pop-up is still open.
        Tap(task.elementContent_SYRTG, 2);
        Assert.True(task.tC_Game4_SYRTG_BJ.isInOpen);
        TimeOutGivenUp();
        Assert.False(task.tC_Game4_SYRTG_BJ.isInOpen);
        Assert.False(task.elementContent_SYRTG.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DivesHighButTheThirdLowScoreTheWinningTotalAndCompleteThePoolTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LYBB_BJ>();
        var tst = task.tC_Game0_TST_BJ;
        Take(task);
        Tap(task.elementContent_lybb);
        for (int i = 0; i < 5; i++)
        {
            // Only the third dive (i == 2) uses the low trigger, tiaotaichufa[1], and its low
            // bubble. The other four use tiaotaichufa[0] and the high bubbles.
            bool low = i == 2;
            Press(tst.tiaotaichufa[low ? 1 : 0], 0.2f);
            Press(low ? tst.paopaoBtn_low[i] : tst.paopaoBtn_high[i], 0.2f);
        }
        StandIn.Run(1.5f);
        // With one low dive, the first score image must show scoreSprites4 and the last
        // scoreSprites5.
        Assert.Equal("scoreSprites4", tst.scoreImage[0].sprite.name);
        Assert.Equal("scoreSprites5", tst.scoreImage[4].sprite.name);
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void AnyLowDiveMissesTheTotalAndARetryBoughtWithAnAdStartsAgain()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LYBB_BJ>();
        var tst = task.tC_Game0_TST_BJ;
        Take(task);
        Tap(task.elementContent_lybb);
        for (int i = 0; i < 5; i++)
        {
            // All five dives are low, and 3.5 s passes so the failure window is up before
            // CloseFail.
            Press(tst.tiaotaichufa[1], 0.2f);
            Press(tst.paopaoBtn_low[i], 0.2f);
        }
        StandIn.Run(3.5f);
        CloseFail();
        // The ad retry must restore the game: the first high bubble is pressable again and the
        // second score image is back to scoreSprites0.
        Get<GameAgainTC>().Z_Btnclick_ClickAD();
        StandIn.Run(1);
        Assert.True(tst.paopaoBtn_high[0].interactable);
        Assert.Equal("scoreSprites0", tst.scoreImage[1].sprite.name);
        NoErrors();
    }

    [Fact]
    public void TheSixFiresAreLitOneByOneInTheirShuffledOrderAndTheBigFireShowsAtTheEnd()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_SHHH_BJ>();
        Take(task);
        for (int n = 0; n < 6; n++)
        {
            // The index of the one active small fire is also used as the index into ATelements, so
            // the two lists are matched by position.
            int lit = System.Array.FindIndex(task.huo_small, f => f.activeSelf);
            // The item for the lit fire must be showing its tip effect before it is tapped.
            Assert.True(task.ATelements[lit].isShowTipsEffect);
            Tap(task.ATelements[lit].ElementContent, 0.4f);
        }
        Assert.True(task.huo_big.activeSelf);
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void AFakeScissorFailsAndGivingUpEndsTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_WMZJD_BJ>();
        Take(task);
        // A fake scissor is tapped and 2.5 s passes so the failure window appears.
        Tap(task.fadeScissor[0].ElementContent, 2.5f);
        CloseFail();
        // The retry window is closed without an ad. After that, tapping a real item must leave the
        // count at 0 of the total, because the task has ended.
        Get<GameAgainTC>().Z_BtnClick_CLoseWindow();
        StandIn.Run(0.5f);
        Tap(task.ATelements[0].ElementContent);
        Assert.Equal("0/" + task.ATelements.Count, task.GetTaskCountInfo());
        NoErrors();
    }
    /// <summary>Tasks whose own code only changes what is shown or said as their items are found.</summary>
    [Theory]
    [InlineData("AT_IssueTask_JJLP_BJ")]
    public void ATaskWhoseItemsAreAllFoundIsCompletedAndItsSouvenirCollected(string taskClass) => FindAllToSouvenir(City, taskClass, 1, 0.3f, doneWindowAfter: 4);

    [Fact]
    public void ThePoolSkippedByAnAdShowsTheWinningTotalAndCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LYBB_BJ>();
        var tst = task.tC_Game0_TST_BJ;
        Take(task);
        Tap(task.elementContent_lybb);
        // Skipping must show scoreSprites8 in the middle score image and lock the dive trigger.
        Press(tst.skipButton, 0.5f);
        Assert.Equal("scoreSprites8", tst.scoreImage[2].sprite.name);
        Assert.False(tst.tiaotaichufa[0].interactable);
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void WhenTheDivingTimeRunsOutTheBubblesLockAndSkipGoes()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZLYYY_BJ>();
        var nc = task.tC_Game1_NC_BJ;
        // With a one-second limit, the extra 1.5 s after opening the pop-up lets time run out.
        task.finishTime = 1;
        Take(task);
        Tap(task.transform.Find("entry_NC").GetComponent<ElementContent>(), 1.5f);
        TimeOutGivenUp();
        // After the timeout every bubble is locked and the skip button is hidden.
        Assert.All(nc.paopao, b => Assert.False(b.interactable));
        Assert.False(nc.skipButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WhenTheCloisonneTimeRunsOutDuringTheColouringTheStepFailsAndTheShopCloses()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JTL_BJ>();
        // A two-second limit runs out during the colouring step, after the draw and wire visits
        // have used part of it.
        task.finishTime = 2;
        Take(task);
        DrawAndWire(task);
        Tap(task.elementContent_JTL, 2f);
        Assert.True(task.tC_Game2_JTLDL_BJ.isInOpen);
        TimeOutGivenUp(2.5f);
        CloseFail();
        // Timing out marks the task failed, closes the shop pop-up and hides the shop entry.
        Assert.True(task.taskIsFail);
        Assert.False(task.tC_Game2_JTLDL_BJ.isInOpen);
        Assert.False(task.elementContent_JTL.gameObject.activeSelf);
        NoErrors();
    }
}
