/*
 * Plays level TT's tasks through LevelPlayTest's helpers. Most tests take the task with Take, play
 * its items or its pop-up, then hand it to Collect. Failing runs close the fail pop-up or go
 * through FailThen, choosing retry or give-up, and then check that Achieving is false. The stone
 * puzzle test reads the panel's private shuffled ring by reflection and plans its moves with
 * StoneTaps, a breadth-first search over ring states, so the presses it makes are the fewest the
 * rules allow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// TT: its find tasks played to their souvenirs, and the tasks with their own rules (the ordered dogs,
/// the tapes, the carrying pole, the stone puzzle pop-up) played to completion and to failure.
/// </summary>
public class LevelTTTests : LevelPlayTest
{
    /// <summary>
    /// Level id passed to EnterCity, PlayToSouvenir and Collect.
    /// </summary>
    const int TT = 4;

    [Theory]
    [InlineData("AT_IssueTask_BHBD_TT")]
    public void FindTasksArePlayedToTheirSouvenir(string task) => PlayToSouvenir(TT, task);

    [Fact]
    public void ZJ_TheDogsTappedInOrderFinishTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZJ_TT>();
        Take(task);
        // The dogs tapped in ATelements order are in the right order, with 2.5 s after each tap.
        foreach (AT_TaskItem dog in task.ATelements) Tap(dog.ElementContent, 2.5f);
        StandIn.Run(2);
        Assert.True(Achieving(task));
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void ZJ_ADogTappedOutOfOrderFailsTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZJ_TT>();
        Take(task);
        // Tapping dog 2 first is out of order. The fail pop-up is then closed through CloseWindw,
        // and neither Achieving nor GetAchieveIsFinish may hold.
        Tap(task.ATelements[2].ElementContent, 2.5f);
        StandIn.Run(2.5f);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(1);
        Assert.False(Achieving(task));
        Assert.False(task.GetAchieveIsFinish());
        NoErrors();
    }

    [Fact]
    public void ZZBX_EachRightTapeShowsTheNextPiece_AWrongTapeFails()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZZBX_TT>();
        Take(task);
        // The right first tape shows only tapes[0]. tapes[1] is still hidden, and othertapes[0] is
        // a wrong tape.
        Tap(task.ATelements[0].ElementContent);
        Assert.True(task.tapes[0].gameObject.activeSelf);
        Assert.False(task.tapes[1].gameObject.activeSelf);
        Tap(task.othertapes[0].ElementContent);
        StandIn.Run(2.5f);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(1);
        Assert.False(Achieving(task));
        NoErrors();
    }

    [Fact]
    public void MB_AskingTheManThreeTimesFindsThePoleOnHisBack()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_MB_TT>();
        Take(task);
        StandIn.Run(1.5f);
        // After the first ask the pole is still hidden. It shows after three more asks, four taps
        // in all.
        Tap(task.triggerEle.ElementContent, 2.5f);
        Assert.False(task.biandan.gameObject.activeSelf);
        for (int i = 0; i < 3; i++) Tap(task.triggerEle.ElementContent, 2.5f);
        Assert.True(task.biandan.gameObject.activeSelf);
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void GHS_TheStonePuzzleOpensFromItsEntryAndIsSkippedByAd()
    {
        EnterCity(TT);
        var task = Task<AT_BaseTask_GHS_TT>();
        var panel = Get<AT_Game2_GHS_TT>();
        // The puzzle opens from entry_btn without Take. Skipping shows finishElement, and the
        // pop-up is closed before Collect.
        Tap(task.entry_btn, 1);
        Assert.True(panel.main.activeSelf);
        Click(panel.name + "/main/btn_Skip", 4);
        Assert.True(task.finishElement.gameObject.activeSelf);
        panel.CloseWindow();
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void DMCH_LinkingThePointsInTurnFromTheStartToTheLastFinishesTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_DMCH_TT>();
        var panel = Get<AT_Game1_DMCH_TT>();
        Take(task);
        Tap(task.entry_btn, 1);
        Assert.True(panel.main.activeSelf);
        // Pressing point_btns in list order links them all, after which 18 lines must be showing.
        foreach (Button point in panel.point_btns) Press(point);
        Assert.True(panel.tranform_lines.Count(l => l.gameObject.activeSelf) == 18);
        StandIn.Run(2);
        Assert.False(panel.main.activeSelf);
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void DMCH_ADeadEndFailsAndIsRetried_OrGivenUp()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_DMCH_TT>();
        var panel = Get<AT_Game1_DMCH_TT>();
        Take(task);
        Tap(task.entry_btn, 1);
        // start → 2 → 1: from point 1 the only way on is back to 2
        Press(panel.point_btns[1]);
        Press(panel.point_btns[0]);
        FailThen(retry: true);
        // After the retry, the first child of point 0 is hidden again, so the board starts over.
        Assert.False(panel.point_btns[0].transform.GetChild(0).gameObject.activeSelf);
        Press(panel.point_btns[1]);
        Press(panel.point_btns[0]);
        FailThen(retry: false);
        Assert.False(Achieving(task));
        // Once the task is given up, entry_btn no longer opens the puzzle.
        Tap(task.entry_btn, 1);
        Assert.False(panel.main.activeSelf);
        NoErrors();
    }

    [Fact]
    public void DMCH_ThePuzzleIsSkippedByAd()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_DMCH_TT>();
        var panel = Get<AT_Game1_DMCH_TT>();
        Take(task);
        Tap(task.entry_btn, 1);
        SkipByAd(panel);
        Collect(task, TT);
        NoErrors();
    }

    /// <summary>Runs frames until the line of the man the ball should hit shows (at most 5 s).</summary>
    static void WaitForLine(TC_Game0_XiuQiu_TT panel, int man, bool shown)
    {
        // Ticks 1/30 s for at most 150 frames, 150 × 1/30 = 5 s, and asserts the state, so a line
        // that never changes fails here.
        for (int i = 0; i < 150 && panel.lines[man].gameObject.activeSelf != shown; i++) StandIn.Tick(1 / 30f);
        Assert.Equal(shown, panel.lines[man].gameObject.activeSelf);
    }

    [Fact]
    public void XQ_ThrowingTheBallWhenTheRightManIsMarkedFinishesTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_XQ_TT>();
        var panel = Get<TC_Game0_XiuQiu_TT>();
        Take(task);
        Tap(task.entryButton, 1);
        // The ball is thrown while the right man's line shows.
        WaitForLine(panel, panel.rightMan, true);
        Press(panel.click_btn);
        StandIn.Run(1.5f);
        // The close button stays non-interactable until the souvenir is collected.
        Assert.False(panel.obj_Close.GetComponent<Button>().interactable);
        Collect(task, TT);
        Assert.True(panel.obj_Close.GetComponent<Button>().interactable);
        NoErrors();
    }

    [Fact]
    public void XQ_AThrowAtAnotherManFailsAndCanBeGivenUp()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_XQ_TT>();
        var panel = Get<TC_Game0_XiuQiu_TT>();
        Take(task);
        Tap(task.entryButton, 1);
        // Waiting until the right man's line is hidden makes the throw miss him.
        WaitForLine(panel, panel.rightMan, false);
        Press(panel.click_btn);
        StandIn.Run(1.2f);
        FailThen(retry: false);
        Assert.False(Achieving(task));
        NoErrors();
    }

    [Fact]
    public void DHG_PickingTheRightCupInFiveShuffledRoundsFinishesTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_DHG_TT>();
        Take(task);
        // 2.6 s pass before the rounds start. Each round waits 0.6 s for the shuffle and then
        // picks cup 0, for five rounds.
        StandIn.Run(2.6f);
        for (int round = 0; round < 5; round++)
        {
            StandIn.Run(0.6f);
            Tap(task.ATelements[0].ElementContent, 0.5f);
        }
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void DHG_AWrongCupFailsAndCanBeGivenUp_TooSlowFailsToo()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_DHG_TT>();
        Take(task);
        StandIn.Run(3.2f);
        // Cup 1 is the wrong cup.
        Tap(task.ATelements[1].ElementContent);
        FailThen(retry: true);
        // After the retry, no cup is picked for 3.2 + 3 s, and the fail pop-up must come up on its
        // own.
        StandIn.Run(3.2f + 3);
        Assert.True(Get<ChallangeFailTC>().transform.Find("mainObj").gameObject.activeSelf); // no pick within the time
        FailThen(retry: false);
        Assert.False(Achieving(task));
        NoErrors();
    }

    [Fact]
    public void ZZTG_TheBirdsAskedInTheSongsOrderFinishTheTask()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZZTG_TT>();
        Take(task);
        // Tapping the birds in mans order follows the song.
        foreach (AT_TaskItem bird in task.mans) Tap(bird.ElementContent, 2.6f);
        Collect(task, TT);
        NoErrors();
    }

    [Fact]
    public void ZZTG_ABirdOutOfOrderFailsAndCanBeGivenUp()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZZTG_TT>();
        Take(task);
        // Asking mans[2] first is out of order.
        Tap(task.mans[2].ElementContent);
        FailThen(retry: false);
        Assert.False(Achieving(task));
        NoErrors();
    }

    [Fact]
    public void ZZWW_MatchingTheFourPairsThenTheOddOneFinishesTheTask_AWrongPairTurnsBack()
    {
        EnterCity(TT);
        var task = Task<AT_IssueTask_ZZWW_TT>();
        Take(task);
        // Elements 0 and 1 do not match. After 1.2 s element 1 still shows sps[0], the sprite the
        // check below expects gone once the pairs are matched.
        Tap(task.ATelements[0].ElementContent, 0.1f);
        Tap(task.ATelements[1].ElementContent, 1.2f);
        Assert.Equal(task.sps[0], task.ATelements[1].ElementContent.SprteR.sprite);
        // The pairs are 0–4, 1–5, 2–6 and 3–7, and element 8 is the odd one, tapped last.
        foreach (int i in new[] { 0, 4, 1, 5, 2, 6, 3, 7, 8 }) Tap(task.ATelements[i].ElementContent, 0.1f);
        Assert.NotEqual(task.sps[0], task.ATelements[1].ElementContent.SprteR.sprite);
        Collect(task, TT);
        NoErrors();
    }

    /// <summary>
    /// The fewest stone taps from the shuffled ring (slot → stone, stone 0 fixed in slot 0) to every stone in its own
    /// slot, by the pop-up's rules: a tap sends a stone to the empty centre, brings the centre stone back to the empty
    /// slot, or slides a stone next to the empty slot into it.
    /// </summary>
    static System.Collections.Generic.List<int> StoneTaps(int[] slots)
    {
        // A state's key joins the slot list and the centre, with −1 meaning empty.
        string Key(int[] s, int c) => string.Join(",", s) + "|" + c;
        var queue = new System.Collections.Generic.Queue<(int[] slots, int centre, System.Collections.Generic.List<int> taps)>();
        // The start state is marked seen first, so the search never returns to it.
        var seen = new System.Collections.Generic.HashSet<string> { Key(slots, -1) };
        queue.Enqueue((slots, -1, new System.Collections.Generic.List<int>()));
        while (queue.Count > 0)
        {
            var (s, c, taps) = queue.Dequeue();
            // Goal: the centre is empty and slot i holds stone i. The centre is only empty while
            // no slot is, since a stone leaves a slot only by going to the centre.
            if (c < 0 && s.Select((v, i) => v == i).All(b => b)) return taps;
            // Every stone is tried as the next tap. The branches below keep only the moves the
            // rules allow.
            for (int stone = 0; stone < 6; stone++)
            {
                int[] n = (int[])s.Clone();
                int nc = c, at = System.Array.IndexOf(s, stone), hole = System.Array.IndexOf(s, -1);
                // With the centre empty, any stone moves to it and leaves a hole. The centre stone
                // returns to the hole. Otherwise a stone slides into the hole if it is its
                // neighbour on the ring of six, so slot 0 neighbours slots 1 and 5.
                if (c < 0) { n[at] = -1; nc = stone; }
                else if (c == stone) { n[hole] = stone; nc = -1; }
                else if (hole >= 0 && (hole == (at + 1) % 6 || hole == (at + 5) % 6)) { n[hole] = stone; n[at] = -1; }
                else continue;
                // Only unseen states are queued, each with its own copy of the taps. Breadth-first
                // order makes the first goal reached the shortest. For example, 0,2,1,3,4,5 gives
                // taps 1, 2, 1.
                if (seen.Add(Key(n, nc))) queue.Enqueue((n, nc, new System.Collections.Generic.List<int>(taps) { stone }));
            }
        }
        // Reached only when no sequence of moves leads from the start ring to the goal.
        return null;
    }

    [Fact]
    public void GHS_TheStonesPutBackInOrderShowTheSouvenir()
    {
        EnterCity(TT);
        var task = Task<AT_BaseTask_GHS_TT>();
        var panel = Get<AT_Game2_GHS_TT>();
        Tap(task.entry_btn, 1);
        // the ring is shuffled at random when the level starts
        var ring = (System.Collections.Generic.List<int>)typeof(AT_Game2_GHS_TT).GetField("stroageOfIdxs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
        var taps = StoneTaps(ring.ToArray());
        if (taps.Count == 0) taps.AddRange(new[] { 1, 1 }); // drawn in order: the check runs after a move
        foreach (int stone in taps)
        {
            // Each planned stone is pressed with 0.5 s between moves. The 4 s after the last one
            // let finishElement appear.
            Press(panel.stones[stone]);
            StandIn.Run(0.5f);
        }
        StandIn.Run(4);
        Assert.True(task.finishElement.gameObject.activeSelf);
        panel.CloseWindow();
        Collect(task, TT);
        NoErrors();
    }
}
