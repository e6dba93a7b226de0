/*
 * Plays city 5's tasks and mini-game pop-ups through the LevelPlayTest helpers, each test starting
 * from a fresh entry into the city. Success paths collect the souvenir from the notice's backdrop,
 * and several check that a pop-up's close button appears only after that. Failure paths close the
 * fail pop-up and check that the character's WMark is shown again. Timed rounds are waited on with
 * the local Until poll rather than fixed sleeps. A later visit is made by reloading the NX scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>NX (city 5): its achievement tasks and mini-game pop-ups, each from its task in the level.</summary>
public class LevelNXTests : LevelPlayTest
{
    const int City = 5;
    [Fact]
    public void KZYHQ_EachItemOnItsOwnDeskCompletesTheTaskAndTheSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KZYHQ_NX>();
        Take(task, 1.5f);
        Tap(task.elementContent);
        Assert.True(task.tC_Game2_KZYHQ_NX.main.activeInHierarchy);
        // Item i goes to desk i, and its placed copy is ATItemObj_Down[i * 6 + i], which gives
        // indices 0, 7, 14 and so on up to 35: the diagonal of a six by six table.
        for (int i = 0; i < 6; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.1f);
            if (i > 0) Assert.False(StandIn.Click(task.desks[i - 1].gameObject));  // a used desk takes no second item
            Press(task.desks[i], 0.1f);
            Assert.True(task.ATItemObj_Down[i * 6 + i].activeSelf);
        }
        StandIn.Run(4);
        // The pop-up's close button stays hidden until the souvenir is collected just below.
        Assert.False(task.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);
        CollectSouvenir(task, City);
        Assert.True(task.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);
        NoErrors();
    }

    [Fact]
    public void KZYHQ_TwoItemsOnEachOthersDesksFailTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KZYHQ_NX>();
        Take(task, 1.5f);
        Tap(task.elementContent);
        for (int i = 0; i < 6; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.1f);
            // Items 0 and 1 go to desks 1 and 0, swapped, and the other four go to their own
            // desks.
            Press(task.desks[i < 2 ? 1 - i : i], 0.1f);
        }
        // 2.1 s lets the fail pop-up come up before its close button is clicked.
        StandIn.Run(2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.True(task.triggerEle.WMark.activeInHierarchy);
        Assert.False(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void ZXSL_TheHoopFromThePopUpAndTheBoxCompleteTheTaskWhosePopUpStaysUntilTheSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZXSL_NX>();
        TC_Game0_ZXSL_NX panel = task.tC_Game0_ZXSL_NX;
        Take(task, 1.5f);
        Tap(task.elementContent);
        Assert.True(panel.main.activeInHierarchy);
        Tap(task.ATelements[0].ElementContent, 1);
        Assert.False(panel.main.activeInHierarchy);
        // Tapping the first element closes the pop-up and shows a tip whose text is checked. The
        // pop-up is then opened again for the second element.
        Assert.Equal("文本1621", Find("TipsFc(Clone)/main/img/txt").GetComponent<Text>().text);
        Tap(task.elementContent);
        Tap(task.ATelements[1].ElementContent, 4);
        Assert.True(panel.main.activeInHierarchy);
        Assert.False(panel.obj_Close.activeSelf);
        CollectSouvenir(task, City);
        Assert.True(panel.obj_Close.activeSelf);
        NoErrors();
    }

    /// <summary>Tasks played by taking them and finding their things one after another (what each does per find aside).</summary>
    [Theory]
    [InlineData("AT_IssueTask_DJJB_NX")]
    public void ATaskTakenAndItsThingsFoundIsCompletedAndItsSouvenirCollected(string taskName) => FindAllToSouvenir(City, taskName, 1.5f, 1.2f, doneWindowAfter: null);

    [Fact]
    public void DJJB_AThingTappedTwiceCountsOnce()
    {
        EnterCity(City);
        // Task<T> picks the task from the manager's baseItems list rather than by a scene-wide
        // search.
        var task = Task<AT_IssueTask_DJJB_NX>();
        Take(task, 1.5f);
        // Element 2 is tapped twice, so only four distinct things are found. Element 5's collider
        // still being off is the check that the repeat did not count.
        foreach (int i in new[] { 0, 1, 2, 2, 3 }) Tap(task.ATelements[i].ElementContent, 0.1f);
        Assert.False(task.ATelements[5].ElementContent.Box2D.enabled);
        NoErrors();
    }

    /// <summary>Runs until the condition holds (at most the given seconds).</summary>
    static void Until(System.Func<bool> done, float seconds)
    {
        // Polls in 0.1 s steps and then asserts once more, so a condition still false at the limit
        // fails the test. With seconds = 8 this allows up to 80 runs.
        for (float t = 0; t < seconds && !done(); t += 0.1f) StandIn.Run(0.1f);
        Assert.True(done());
    }

    [Fact]
    public void YGZ_TheClubSetRightInEachOfTheFiveRoundsWinsAndAMissedRoundFailsToRetry()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YGZ_NX>();
        TC_Game5_NMB_NX tc = task.tC_Game5_NMB_NX;
        Take(task, 1.5f);
        Tap(task.elementContent);
        Assert.True(tc.main.activeInHierarchy);
        Button big = tc.fourButtonImage[0].GetComponent<Button>(), small = tc.fourButtonImage[1].GetComponent<Button>(),
            left = tc.fourButtonImage[2].GetComponent<Button>(), right = tc.fourButtonImage[3].GetComponent<Button>();
        // The big button showing marks round 1 as started. Nothing is pressed during it.
        Until(() => big.gameObject.activeSelf, 8);
        // round 1 missed: the fail pop-up comes when round 2 starts; try again by ad
        Until(() => StandIn.Find("ChallangeFailTC(Clone)/mainObj") != null, 7);
        StandIn.Run(2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        // Retrying by ad restarts the game, and the next wait is for round 1 of the new run.
        Click("GameAgainTC(Clone)/main/obj_Ad", 1);
        Until(() => big.gameObject.activeSelf, 8);
        StandIn.Run(0.1f);

        Press(big, 0.05f); Press(left, 0.05f);                                          // round 1: big, left
        // Each later round starts when its number tc.nums[r] shows, and its presses come only
        // after that.
        Until(() => tc.nums[1].gameObject.activeSelf, 7); Press(right, 0.05f); Press(right, 0.05f);   // 2: big, right
        Until(() => tc.nums[2].gameObject.activeSelf, 7); Press(small, 0.05f); Press(left, 0.05f);    // 3: small, middle
        Until(() => tc.nums[3].gameObject.activeSelf, 7); Press(left, 0.05f);                  // 4: small, left
        Until(() => tc.nums[4].gameObject.activeSelf, 7); Press(right, 0.05f); Press(right, 1); // 5: small, right
        // No fail pop-up after round 5 means every round was set right.
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        StandIn.Run(1);
        CollectSouvenir(task, City);
        Assert.True(tc.obj_Close.activeSelf);
        NoErrors();
    }

    [Fact]
    public void JMMO_PullingTheLeftBlueGreenAndRedStringsCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JMMO_NX>();
        TC_Game6_JMMO_NX tc = task.tC_Game6_JMMO_NX;
        Take(task, 1.5f);
        Tap(task.elementContent);
        // This pop-up is checked as open by isInOpen rather than by its main object.
        Assert.True(tc.isInOpen);
        // String 2 is pulled twice, and its stateIndex returning to 0 shows that two pulls bring
        // it back to its start.
        Press(tc.xiantouImg[2], 0.3f);
        Press(tc.xiantouImg[2], 0.3f);
        Assert.Equal(0, tc.stateIndex[2]);
        foreach (int s in new[] { 0, 1, 3 }) Press(tc.xiantouImg[s], 0.3f);
        // After strings 0, 1 and 3 are pulled, string 4's button is expected to be disabled.
        Assert.False(tc.xiantouImg[4].GetComponent<Button>().enabled);
        StandIn.Run(4);
        Assert.False(tc.isInOpen);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void LMKZT_AWrongPairFailsTheTaskAndTheFourPairsOnTheNextVisitCompleteIt()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LMKZT_NX>();
        Take(task, 1.5f);
        // Elements 0 and 1 are tapped as a pair, and the second tap brings the fail pop-up.
        Tap(task.ATelements[0].ElementContent, 0.1f);
        Tap(task.ATelements[1].ElementContent, 2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.True(task.triggerEle.WMark.activeInHierarchy);

        // Reloading the scene makes the next visit, so the task is fetched anew.
        UnityEngine.SceneManagement.SceneManager.LoadScene("NX");
        StandIn.Run(1.5f);
        task = Get<AT_IssueTask_LMKZT_NX>();
        Take(task, 1.5f);
        for (int i = 0; i < 4; i++)
        {
            // Each pair is element i + 4 followed by element i: 4 with 0, 5 with 1, 6 with 2 and 7
            // with 3.
            Tap(task.ATelements[i + 4].ElementContent, 0.1f);
            Tap(task.ATelements[i].ElementContent, 0.1f);
        }
        StandIn.Run(3);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void TYQP_GroundCornPutInBothBucketsThenTheSixFindsAndTheLastCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TYQP_NX>();
        Take(task, 1.5f);
        // The first tap on the element brings up mo[1], and a second tap follows before any find.
        Tap(task.elementContent, 0.5f);
        Assert.True(task.mo[1].activeSelf);
        Tap(task.elementContent, 1);
        // Finds 0 and 1 are each followed by the matching chat element. After the second pair,
        // find 1 is checked to sit at chat element 1's x position to three decimal places.
        Tap(task.ATelements[0].ElementContent, 0.1f);
        Tap(task.chatElements[0].ElementContent, 0.1f);
        Tap(task.ATelements[1].ElementContent, 0.1f);
        Tap(task.chatElements[1].ElementContent, 0.5f);
        Assert.Equal(task.chatElements[1].transform.position.x, task.ATelements[1].transform.position.x, 3);
        // The seven remaining elements, 2 through 8, are tapped.
        for (int i = 2; i < 9; i++) Tap(task.ATelements[i].ElementContent, 0.5f);
        StandIn.Run(3);
        Assert.False(task.audioSign.activeSelf);
        CollectSouvenir(task, City);
        NoErrors();
    }
}
