/*
 * Plays the city-7 tasks: the chest code, the plates, the painting, the tile swap and smaller
 * found-item tasks. Some tests adjust the save through EnterCity's callback before the level
 * loads. This is needed for slots 10 and 11, where only the task whose souvenir is not yet
 * collected is in the level. The plate and tile tests work out each piece's home position from the
 * sorted y positions and swap pieces until every one is home.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>DALSAVEX (city 7): the chest code, the plates and the two alternating tasks of slots 10 and 11.</summary>
public class LevelDALSAVEXTests : LevelPlayTest
{
    /// <summary>
    /// The city index is passed to EnterCity, CollectReward and SouvenirsOf.
    /// </summary>
    const int City = 7;
    [Fact]
    public void TheBannerShowsTheCodeAndTheCodeOpensTheChestWhichCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TSC_DALSAVEX>();
        // The chest entry is hidden until the task is taken.
        Assert.False(task.elementContent_baoxiang.gameObject.activeSelf);
        Take(task);
        Tap(task.elementContent_mima);
        // Tapping the code element shows the second banner and removes the code element from the
        // level.
        Assert.True(task.tiaofu[1].activeSelf);
        Assert.False(task.elementContent_mima.gameObject.activeSelf);
        Tap(task.elementContent_baoxiang);
        var game = task.tC_Game2_TSC_DALSAVEX;
        Assert.True(game.isInOpen);
        // Each digit button is pressed password[i] times. The check after the loop expects digit 3
        // to read "3".
        for (int i = 0; i < game.numButtons.Length; i++)
            for (int n = 0; n < game.password[i]; n++) Press(game.numButtons[i], 0.05f);
        Assert.Equal("3", game.numTexts[3].text);
        // Four seconds let the pop-up close on its own, leaving the chest shown as open.
        StandIn.Run(4);
        Assert.False(game.isInOpen);
        Assert.True(task.baoxiang[1].activeSelf);
        CollectReward(task, City);
        // Collecting the reward hides the third chest object.
        Assert.False(task.baoxiang[2].activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheChestSkippedByAnAdOpensIt()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TSC_DALSAVEX>();
        Take(task);
        Tap(task.elementContent_baoxiang);
        // 4.5 s after the skip, the chest must be open as if the code had been entered.
        Press(task.tC_Game2_TSC_DALSAVEX.skipButton, 4.5f);
        Assert.True(task.baoxiang[1].activeSelf);
        NoErrors();
    }

    [Fact]
    public void WhenTheChestTimeRunsOutThePopUpClosesAndTheChestCanNoLongerBeOpened()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TSC_DALSAVEX>();
        task.finishTime = 1;
        Take(task);
        // The 1.5 s after tapping runs past the one-second limit with the chest pop-up open.
        Tap(task.elementContent_baoxiang, 1.5f);
        TimeOutGivenUp();
        Assert.False(task.tC_Game2_TSC_DALSAVEX.isInOpen);
        Assert.False(task.elementContent_baoxiang.gameObject.activeSelf);
        // After the timeout the pop-up is closed, the chest cannot be tapped and the skip button
        // is hidden.
        Assert.False(task.tC_Game2_TSC_DALSAVEX.skipButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ThePlatesSkippedByAnAdAreSetRightAndCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_MDC_DALSAVEX>();
        var game = task.tC_Game0_GJT_DALSAVEX;
        // Before the task is taken the plate buttons are locked and the pop-up has no skip button.
        // The pop-up is then closed by name and the task taken, which unlocks them.
        Assert.False(game.sixButtons[0].interactable);
        Tap(game.elementContent_guanjingtai);
        Assert.False(game.skipButton.gameObject.activeInHierarchy);
        Click(game.obj_Close.name, 0.5f);
        Take(task);
        Assert.True(game.sixButtons[0].interactable);
        Tap(game.elementContent_guanjingtai);
        Press(game.skipButton, 3.5f);
        Assert.False(game.sixButtons[0].interactable);
        // After skipping, the close button stays locked until the reward is collected.
        Assert.False(game.obj_Close.GetComponent<Button>().interactable);
        CollectReward(task, City);
        Assert.True(game.obj_Close.GetComponent<Button>().interactable);
        NoErrors();
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void OfSlots10And11OnlyTheOneWhoseSouvenirIsMissingIsInTheLevel(bool got10, bool got11)
    {
        // The callback marks souvenirs 10 and 11 before the level loads. In each row exactly one
        // of them is missing.
        EnterCity(City, s => { s.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[10] = got10; s.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[11] = got11; });
        // Get returns null for a task that is not in the level, so presence must match the missing
        // souvenir.
        Assert.Equal(!got10, Get<AT_IssueTask_FC_DALSAVEX>() != null);
        Assert.Equal(!got11, Get<AT_IssueTask_BX_DALSAVEX>() != null);
        NoErrors();
    }

    static void Paint(AT_IssueTask_BX_DALSAVEX task, params int[] buckets)
    {
        // Taps each bucket in the given order, 0.1 s apart.
        foreach (int b in buckets) Tap(task.elementContents_youqitong[b], 0.1f);
    }

    [Fact]
    public void TheTaijiIsPaintedGreenThenPurpleThenBackToBlackAndCompletesTheTask()
    {
        EnterCity(City, s => s.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[10] = true);
        var task = Get<AT_IssueTask_BX_DALSAVEX>();
        Take(task);
        // Buckets 1 and 2 show taijitu[0], 0 and 2 show taijitu[1], and all three show taijitu[3].
        // Reset is tapped between rounds.
        Paint(task, 1, 2);
        Assert.True(task.taijitu[0].activeSelf);
        Tap(task.ele_Reset);
        Paint(task, 0, 2);
        Assert.True(task.taijitu[1].activeSelf);
        Tap(task.ele_Reset);
        Paint(task, 0, 1, 2);
        Assert.True(task.taijitu[3].activeSelf);
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void AWrongPairOfPaintsFailsTheRoundAndARetryBoughtWithAnAdStartsAgain()
    {
        EnterCity(City, s => s.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[10] = true);
        var task = Get<AT_IssueTask_BX_DALSAVEX>();
        Take(task);
        // The pair 0 and 1 fails the round. 2.5 s passes so the failure window is up before
        // CloseFail.
        Paint(task, 0, 1);
        StandIn.Run(2.5f);
        CloseFail();
        Get<GameAgainTC>().Z_Btnclick_ClickAD();
        StandIn.Run(1);
        // After the ad retry, taijitu[2] is not shown, and a new pair can be painted with the
        // reset element available.
        Assert.False(task.taijitu[2].activeSelf);
        Paint(task, 1, 2);
        Assert.True(task.ele_Reset.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EachPersonFoundStandsUpAndTheFourCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_NGG_DALSAVEX>();
        Take(task);
        // Each person is tapped 0.4 s apart so each can stand up before the next.
        foreach (AT_TaskItem person in task.ATelements) Tap(person.ElementContent, 0.4f);
        Assert.All(task.fourPersons_stand, p => Assert.True(p.activeSelf));
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void TheDriftingCloudTappedGivesItsSouvenir()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_QCXY_DALSAVEX>();
        Tap(task.elementContent, 1);
        // Tapping the cloud collects souvenir 14 and hides the cloud.
        Assert.True(SouvenirsOf(City)[14]);
        Assert.False(task.caiyun.gameObject.activeSelf);
        NoErrors();
    }
    /// <summary>Tasks whose own code only changes what is shown or said as their items are found.</summary>
    [Theory]
    [InlineData("AT_IssueTask_HH_DALSAVEX")]
    public void ATaskWhoseItemsAreAllFoundIsCompletedAndItsSouvenirCollected(string taskClass) => FindAllToSouvenir(City, taskClass, 1, 0.3f, doneWindowAfter: 4);

    [Fact]
    public void TheNineTilesSwappedBackInOrderCompleteTheTask()
    {
        // Souvenir 11 is marked so the tile task, not the painting task, is in the level.
        EnterCity(City, s => s.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[11] = true);
        var task = Get<AT_IssueTask_FC_DALSAVEX>();
        Take(task);
        // the tiles were placed one above the other in order before the shuffle
        float[] home = task.nineTran.Select(t => t.localPosition.y).OrderBy(y => y).ToArray();
        // For each slot, if tile i is not at home[i], the tile j that sits there is found and the
        // two are tapped, which is expected to swap them. For y values {2, 0, 1}, slot 0 swaps
        // tiles 0 and 1, leaving {0, 2, 1}, and slot 1 swaps tiles 1 and 2, giving {0, 1, 2}.
        for (int i = 0; i < 9; i++)
        {
            // Positions are compared exactly, which holds only while swaps exchange the same float
            // values.
            if (task.nineTran[i].localPosition.y == home[i]) continue;
            int j = System.Array.FindIndex(task.nineTran, t => t.localPosition.y == home[i]);
            Tap(task.nineTran[i], 0.05f);
            Tap(task.nineTran[j], 0.05f);
        }
        CollectReward(task, City);
        NoErrors();
    }

    [Fact]
    public void ThePlatesSwappedBackInOrderCompleteThePlateTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_MDC_DALSAVEX>();
        var game = task.tC_Game0_GJT_DALSAVEX;
        Take(task);
        Tap(game.elementContent_guanjingtai);
        // The plates are put in order the same way as the tiles, pressing each plate's button
        // instead of tapping it.
        float[] home = game.sixTran.Select(t => t.localPosition.y).OrderBy(y => y).ToArray();
        for (int i = 0; i < 6; i++)
        {
            if (game.sixTran[i].localPosition.y == home[i]) continue;
            int j = System.Array.FindIndex(game.sixTran, t => t.localPosition.y == home[i]);
            Press(game.sixButtons[i], 0.05f);
            Press(game.sixButtons[j], 0.05f);
        }
        // Once the plates are in order, the plate buttons lock and the skip button is hidden.
        Assert.False(game.sixButtons[0].interactable);
        Assert.False(game.skipButton.gameObject.activeSelf);
        CollectReward(task, City);
        NoErrors();
    }
}
