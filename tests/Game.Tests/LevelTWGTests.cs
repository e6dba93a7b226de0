/*
 * Plays each task of level TWG through the game's own scene, using the shared helpers of
 * LevelPlayTest: EnterCity loads the level, Task and Get find scene objects, Take accepts a task,
 * Tap and Press act and then let time run, and Collect or FailThen close the outcome. Each test
 * enters the city first, so every test starts from a fresh level. Most end with NoErrors, which
 * turns any logged error into a failure. Where the game draws at random, the drawn value is read
 * from a private field by reflection, so the test can tap the right answer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// TWG: its find tasks played to their souvenirs, the mask (NMJ: the right one of four, a wrong one fails
/// and is retried or given up) and the word pairs (ZNBF: three stages, a wrong pair fails).
/// </summary>
public class LevelTWGTests : LevelPlayTest
{
    /// <summary>
    /// Level ID passed to EnterCity, Collect and the save lookups, so every test here plays and
    /// checks the same level.
    /// </summary>
    const int TWG = 14;

    [Theory]
    [InlineData("AT_IssueTask_HHHHZ_TWG")]
    public void FindTasksArePlayedToTheirSouvenir(string task) => PlayToSouvenir(TWG, task);

    /// <summary>The mask that is right this time (drawn at random when the task starts).</summary>
    static int RightMask(AT_IssueTask_NMJ_TWG task) =>
        (int)typeof(AT_IssueTask_NMJ_TWG).GetField("tempIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(task);

    /// <summary>
    /// The first tap on the right mask only moves it. The second tap reveals didi and makes the
    /// task collectable.
    /// </summary>
    [Fact]
    public void NMJ_AWrongMaskFailsAndIsRetried_TheRightOneTappedTwiceFinds()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_NMJ_TWG>();
        Take(task);
        int right = RightMask(task);
        // (right + 1) % 4 is always a different mask, wrapping at the end: if right is 3, mask 0
        // is tapped.
        Tap(task.ATelements[(right + 1) % 4].ElementContent);
        FailThen(retry: true);
        // Retrying must re-enable the colliders of all four masks, or the right one could not be
        // tapped again.
        Assert.True(task.ATelements.All(m => m.ElementContent.Box2D.enabled));
        Vector3 before = task.ATelements[right].transform.position;
        Tap(task.ATelements[right].ElementContent);
        Assert.NotEqual(before, task.ATelements[right].transform.position);
        Assert.False(task.didi.activeSelf);
        Tap(task.ATelements[right].ElementContent);
        Assert.True(task.didi.activeSelf);
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void NMJ_GivingUpAfterAWrongMaskFailsTheTask()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_NMJ_TWG>();
        Take(task);
        int right = RightMask(task);
        Tap(task.ATelements[(right + 1) % 4].ElementContent);
        FailThen(retry: false);
        // Giving up ends the task and leaves the right mask's collider disabled, so it cannot be
        // found afterwards.
        Assert.False(Achieving(task));
        Assert.False(task.ATelements[right].ElementContent.Box2D.enabled);
        NoErrors();
    }

    /// <summary>Taps each pair of pieces in turn, at a player's pace: the second 0.2 s after the first, the next pair 1.5 s on.</summary>
    static void Pairs(AT_IssueTask_ZNBF_TWG task, params (int, int)[] pairs)
    {
        // Each pair must match the current stage, so the order of the pairs passed in matters.
        foreach ((int a, int b) in pairs)
        {
            Tap(task.ATelements[a].ElementContent, 0.2f);
            Tap(task.ATelements[b].ElementContent, 1.5f);
        }
    }

    [Fact]
    public void ZNBF_TheThreePairsInTurnFinishTheWord()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_ZNBF_TWG>();
        Take(task);
        // The stages run in this order. Tapping 0 and 1 first fails, as
        // ZNBF_AWrongPairFailsTheTask shows.
        Pairs(task, (4, 5), (2, 3), (0, 1));
        StandIn.Run(2);
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void ZNBF_APairTappedWhileTheLastMatchFadesIsNotJudgedByThatStage()
    {
        // The second piece is followed by only 0.7 s, so pieces 2 and 3 are tapped while the 4–5
        // match is still on screen.
        EnterCity(TWG);
        var task = Task<AT_IssueTask_ZNBF_TWG>();
        Take(task);
        Tap(task.ATelements[4].ElementContent, 0.2f);
        Tap(task.ATelements[5].ElementContent, 0.7f);
        Tap(task.ATelements[2].ElementContent, 0.1f);
        Tap(task.ATelements[3].ElementContent, 2.5f);
        // No fail window appears, and the later Pairs call must still tap (2, 3), because the
        // early taps were not counted for that stage.
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        Pairs(task, (2, 3), (0, 1));
        StandIn.Run(2);
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void ZNBF_AWrongPairFailsTheTask()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_ZNBF_TWG>();
        Take(task);
        Tap(task.ATelements[0].ElementContent, 0.2f);
        Tap(task.ATelements[1].ElementContent, 1.5f);
        // The 2.5 s lets the fail window open before it is closed with CloseWindw.
        StandIn.Run(2.5f);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(1);
        Assert.False(Achieving(task));
        // After a failed ZNBF the pieces are hidden.
        Assert.False(task.ATelements[0].gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>Opens the dragon-walk board through its door (the first tap opens the door, the next goes in) and takes the task from the figure on it: after its two lines the arrows show.</summary>
    static (AT_IssueTask_LWY_TWG, TC_Game3_LWY_TWG) OpenBoard()
    {
        var task = Task<AT_IssueTask_LWY_TWG>();
        var panel = Get<TC_Game3_LWY_TWG>();
        // Single throws unless exactly one door has openIndex 4, so a change in the scene's doors
        // fails the test here.
        var door = task.GetComponentsInChildren<AT_ClickDoor13_TWG>().Single(d => d.openIndex == 4);
        Tap(door);
        Assert.True(door.door.activeSelf);
        Assert.False(panel.main.activeSelf);
        Tap(door, 1);
        Assert.True(panel.main.activeSelf);
        Take(task);
        // Running 4 s lets the figure's two lines play, after which the arrows respond.
        StandIn.Run(4);
        return (task, panel);
    }

    [Fact]
    public void LWY_WalkingTheBoardAroundTheHoleReachesTheGoal()
    {
        EnterCity(TWG);
        var (task, panel) = OpenBoard();
        // One step right and five steps up walk around the hole. A step up from the start falls
        // into it, as the next test shows.
        Press(panel.arrRight);
        StandIn.Run(0.2f);
        for (int i = 0; i < 5; i++) { Press(panel.arrUp); StandIn.Run(0.2f); }
        Assert.True(panel.person == null); // the board locks once the goal is reached
        Press(panel.obj_Close.transform, 1);
        // After the panel is closed, the same door reopens the finished board, and its skip button
        // stays hidden.
        Tap(task.GetComponentsInChildren<AT_ClickDoor13_TWG>().Single(d => d.openIndex == 4), 1);
        Assert.True(panel.main.activeSelf);
        Assert.False(panel.skipButton.gameObject.activeSelf);
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void LWY_AHoleFailsTheWalk_ItIsSavedUnderTheLevelAndStillShownOnTheNextVisit()
    {
        EnterCity(TWG);
        var (task, panel) = OpenBoard();
        Press(panel.arrUp);
        StandIn.Run(0.2f);
        // One step up lands on grid[7], which then shows the burrow sprite.
        Assert.Equal(panel.burrowGrid, panel.grid[7].GetComponent<UnityEngine.UI.Image>().sprite);
        FailThen(retry: false);
        Assert.False(Achieving(task));
        // The failed walk is written as a JSON fragment into the level's LevelInfo string, and
        // this is what the reload below reads back.
        Assert.Contains("\"Grid\":[\"11\"]", Save.LevelDataAsset.GetLevelDataForID(TWG).LevelInfo);

        // Reloading the scene rebuilds the panel, so the burrow at grid[7] can only come from the
        // saved level data.
        SceneManager.LoadScene("TWG");
        StandIn.Run(2);
        Assert.Equal(Get<TC_Game3_LWY_TWG>().burrowGrid, Get<TC_Game3_LWY_TWG>().grid[7].GetComponent<UnityEngine.UI.Image>().sprite);
        NoErrors();
    }

    /// <summary>Takes JZ and opens the drill pop-up from its item.</summary>
    static (AT_IssueTask_JZ_TWG, TC_Game1_CiZuan_TWG) OpenDrill()
    {
        var task = Task<AT_IssueTask_JZ_TWG>();
        var panel = Get<TC_Game1_CiZuan_TWG>();
        Take(task);
        // Tapping the task's first element, with 1 s to run, opens the drill panel.
        Tap(task.ATelements[0].ElementContent, 1);
        Assert.True(panel.main.activeSelf);
        return (task, panel);
    }

    [Fact]
    public void JZ_RaisingEachPillarToItsHeightDrillsTheHoles()
    {
        EnterCity(TWG);
        var (task, panel) = OpenDrill();
        // Each button is pressed as many times as correctOrder gives for its own index. For
        // example, a correctOrder of {2, 0, 3} means two presses, none, then three.
        for (int i = 0; i < panel.btns.Length; i++)
            for (int n = 0; n < panel.correctOrder[i]; n++) Press(panel.btns[i]);
        // The 5 s covers the drilling before the panel closes by itself.
        StandIn.Run(5);
        Assert.False(panel.main.activeSelf);
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void JZ_TheDrillTimesOutAfter25Seconds_GivingUpFailsTheTask()
    {
        EnterCity(TWG);
        var (task, panel) = OpenDrill();
        // Running 26 s passes the 25 s limit, so the fail window is open when FailThen is called.
        StandIn.Run(26);
        FailThen(retry: false);
        Assert.False(panel.main.activeSelf);
        Assert.False(Achieving(task));
        NoErrors();
    }

    [Fact]
    public void JZ_TheDrillIsSkippedByAd()
    {
        EnterCity(TWG);
        var (task, panel) = OpenDrill();
        SkipByAd(panel);
        Collect(task, TWG);
        NoErrors();
    }

    /// <summary>The hour a clock hand shows (each step turns it 30 degrees clockwise from 12).</summary>
    static int Hour(Button hand) => Mathf.RoundToInt((360 - hand.transform.localEulerAngles.z) % 360 / 30) % 12;

    /// <summary>
    /// Hour gives ((360 − z) mod 360) / 30, rounded. For z = 300 that is 60 / 30 = 2. For z = 0.01
    /// it rounds to 12, which the final % 12 turns into 0.
    /// </summary>
    [Fact]
    public void THYW_SettingTheClockToEightSpraysTheWaterAndBringsOutTheProp()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_THYW_TWG>();
        var panel = Get<TC_Game4_THYW_TWG>();
        Take(task);
        Tap(task.transform.Find("zhong").GetComponent<ElementContent>(), 1);
        Assert.True(panel.main.activeSelf);
        int hour = Hour(panel.sz_Btn), minute = Hour(panel.fz_Btn);
        // The minute hand is turned to 12: a minute reading of 4 takes (12 − 4) % 12 = 8 presses,
        // and a reading of 0 takes none.
        for (int n = 0; n < (12 - minute) % 12; n++) Press(panel.fz_Btn);
        StandIn.Run(1.2f);
        // Using 20 rather than 8 keeps the count non-negative. An hour of 5 takes (20 − 5) % 12 =
        // 3 presses, and an hour of 11 takes 9 presses, wrapping past 12 to 8.
        for (int n = 0; n < (20 - hour) % 12; n++) Press(panel.sz_Btn);
        StandIn.Run(1.5f);
        Assert.False(panel.main.activeSelf);
        // The panel closes first, and the prop appears 3.5 s later, after the water.
        StandIn.Run(3.5f);
        Assert.True(task.prop.activeSelf);
        Tap(task.prop.GetComponent<ElementContent>());
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void YLP_SwappingTheBoardsIntoOrderFinishesTheTask()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_YLP_TWG>();
        Take(task);
        var boards = task.aT_TaskItem_YLP_TWGs;
        if (boards.Select(b => b.index).SequenceEqual(Enumerable.Range(0, boards.Count)))
        {
            // drawn in order already: the check runs after a swap, so swap two and back
            Tap(boards[1].ElementContent); Tap(boards[2].ElementContent);
        }
        // Each position i in turn gets the board whose index is i, by tapping the board at i and
        // then that board. Positions already in place are skipped, so the assertion below relies
        // on each pair of taps swapping the two boards.
        for (int i = 0; i < boards.Count; i++)
        {
            var at = boards.First(b => b.index == i);
            if (at == boards[i]) continue;
            Tap(boards[i].ElementContent);
            Tap(at.ElementContent);
        }
        Assert.Equal(Enumerable.Range(0, boards.Count), boards.Select(b => b.index));
        Collect(task, TWG);
        NoErrors();
    }

    [Fact]
    public void GX_ButterfliesSentOffSoTheyArriveTogetherBringTheSouvenir()
    {
        EnterCity(TWG);
        var task = Task<AT_TaskBase_GX_TWG>();
        // the nearer the butterfly, the shorter its flight (one second each): the farthest goes first
        for (int i = task.ATelements.Count - 1; i >= 0; i--) Tap(task.ATelements[i].ElementContent, 1);
        StandIn.Run(3);
        Assert.True(task.finishElement.gameObject.activeSelf);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(TWG).SouvenirIsGet[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void GX_AButterflyArrivingAloneFailsAndCanBeGivenUp()
    {
        EnterCity(TWG);
        var task = Task<AT_TaskBase_GX_TWG>();
        // Sending only one butterfly makes it arrive alone, which opens the fail window.
        Tap(task.ATelements[0].ElementContent, 1.5f);
        FailThen(retry: false);
        Assert.False(task.finishElement.gameObject.activeSelf);
        Assert.False(task.GetAchieveIsFinish());
        NoErrors();
    }

    [Fact]
    public void RCZB_TheFirstRoundsLotusIsSavedUnderTheLevel_TheBellsAndTheNoteChainWinTheOtherRoundsAndTheSouvenir()
    {
        EnterCity(TWG);
        var task = Task<AT_IssueTask_RCZB_TWG>();
        var panel = Get<TC_Game2_L1_TWG>();
        // Tapping the first figure starts the task, which isTrigger[0] records.
        Tap(task.triggerEle_TWG[0].ElementContent, 1);
        Assert.True(task.isTrigger[0]);
        var door = task.GetComponentInChildren<AT_ClickDoor13_TWG>();
        Tap(door, 1);
        Assert.True(panel.main.activeSelf);
        // The kettle is pressed, and after 0.6 s the lotus side is read and chosen.
        Press(panel.kettle);
        StandIn.Run(0.6f);
        // the lotus is on the right or the left at random, drawn when the pop-up opens
        bool right = (int)typeof(TC_Game2_L1_TWG).GetField("tempInt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel) < 3;
        Press(right ? panel.right : panel.left);
        StandIn.Run(3.5f);
        // The chosen side is saved under the level as a JSON fragment. The first round then clears
        // its trigger while the task stays in progress.
        Assert.Contains("\"Lotus\":[\"" + (right ? "Right" : "Left") + "\"]", Save.LevelDataAsset.GetLevelDataForID(TWG).LevelInfo);
        Assert.False(task.isTrigger[0]);
        Assert.True(Achieving(task));

        // each round's figure, tapped once its round is won, opens the next round, which is taken from the next figure
        var l2 = Get<TC_Game2_L2_TWG>();
        NextRound(task, 1, l2, door);
        // Pressing every bell of round 2 once, in list order, wins that round.
        foreach (Button bell in l2.btns) Press(bell);
        StandIn.Run(3);
        var l3 = Get<TC_Game2_L3_TWG>();
        NextRound(task, 2, l3, door);
        // The ten notes are pressed in this fixed order, 0.1 s apart. The souvenir then comes from
        // the notice, not from the task.
        foreach (int note in new[] { 0, 1, 3, 2, 4, 5, 7, 6, 8, 9 }) Press(l3.notes[note], 0.1f);
        CollectFromNotice(task, TWG);
        NoErrors();
    }

    [Fact]
    public void RCZB_RefusedAtTheTaskLimitStartsOnceASlotIsFree()
    {
        EnterCity(TWG);
        var mask = Task<AT_IssueTask_NMJ_TWG>();
        Take(mask);
        // Together with the mask, three tasks are taken before the RCZB figure is tapped.
        Take(Task<AT_IssueTask_ZNBF_TWG>());
        Take(Task<AT_IssueTask_HHHHZ_TWG>());
        var task = Task<AT_IssueTask_RCZB_TWG>();
        Tap(task.triggerEle_TWG[0].ElementContent, 1);
        // The figure refuses to start while those three are in progress.
        Assert.False(task.isTrigger[0]);
        // A wrong mask followed by giving up ends that task, so the next tap on the figure starts
        // RCZB.
        Tap(mask.ATelements[(RightMask(mask) + 1) % 4].ElementContent);
        FailThen(retry: false);
        Tap(task.triggerEle_TWG[0].ElementContent, 1);
        Assert.True(task.isTrigger[0]);
        NoErrors();
    }

    /// <summary>The won round's figure opens the next round's pop-up, which is closed; its figure takes it and the door opens it.</summary>
    static void NextRound(AT_IssueTask_RCZB_TWG task, int round, BaseGamePanel panel, AT_ClickDoor13_TWG door)
    {
        // The 5 s after tapping the won round's figure lets its next-round pop-up open, so it can
        // be closed.
        Tap(task.triggerEle_TWG[round - 1].ElementContent, 5);
        Press(panel.obj_Close.transform, 1);
        Tap(task.triggerEle_TWG[round].ElementContent, 3);
        Tap(door, 1);
        Assert.True(panel.main.activeSelf);
    }
}
