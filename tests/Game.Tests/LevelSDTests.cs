/*
 * Plays city 12's (SD) tasks and mini-game pop-ups through the LevelPlayTest helpers. Each test
 * enters the city and takes the task by tapping its character for 3 s. It then opens the pop-up
 * from its element and drives it by taps, button clicks and timed frame runs. Most tests end by
 * collecting the souvenir with the finish element through the notice's backdrop. Two tests enter
 * again with a save edit that clears the souvenir, so the same task can be replayed. A local Press
 * overload clicks the maze pop-up's buttons by path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>SD's own achievement tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelSDTests : LevelPlayTest
{
    const int SD = 12;

    /// <summary>
    /// Clicks a maze arrow by its path under TC_Game2_YYHS_SD/main, asserting that each click
    /// lands. No frames run between repeats.
    /// </summary>
    static void Press(string button, int times = 1)
    {
        for (int i = 0; i < times; i++) Assert.True(StandIn.Click(Find("TC_Game2_YYHS_SD/main/" + button)));
    }

    [Fact]
    public void TheMazeIsWalkedFromItsDataToItsExitAroundItsWall()
    {
        EnterCity(SD);
        AT_IssueTask_YYHS_SD task = Get<AT_IssueTask_YYHS_SD>();
        TC_Game2_YYHS_SD maze = Get<TC_Game2_YYHS_SD>();
        // Tapping the opener before the task is taken must leave the maze shut, so this bare tap
        // is not asserted.
        StandIn.Tap(task.elementContent.gameObject);
        StandIn.Run(1);
        Assert.False(maze.main.activeInHierarchy);
        Tap(task.triggerEle, 3);
        Tap(task.elementContent, 1);
        Assert.True(maze.main.activeInHierarchy);

        Vector2 start = maze.player.anchoredPosition;
        // One step left, then eight steps right. With a 38-unit step the player ends 8 * 38 to the
        // right of the start, so the left step was blocked, since otherwise the offset would be 7
        // * 38.
        Press("btn_Left");
        Press("btn_Right", 8);
        Vector2 atWall = maze.player.anchoredPosition;
        Assert.Equal(start + new Vector2(8 * 38, 0), atWall);
        // A ninth step right leaves the player in place, at the wall.
        Press("btn_Right");
        Assert.Equal(atWall, maze.player.anchoredPosition);
        // The way around the wall is up 5, right 1, down 7 and right 6. No success notice comes
        // after that, so the final step right is the one that reaches the exit.
        Press("btn_Up", 5);
        Press("btn_Right");
        Press("btn_Down", 7);
        Press("btn_Right", 6);
        StandIn.Run(3);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Press("btn_Right");
        StandIn.Run(4);
        Assert.False(maze.main.activeInHierarchy);
        Assert.True(task.yuhe.activeInHierarchy);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    /// <summary>The maze, the tile puzzle and the pails, each opened from its task and skipped by a watched ad.</summary>
    [Theory, InlineData("TC_Game2_YYHS_SD"), InlineData("TC_Game0_JDJZ_SD"), InlineData("TC_Game5_FLTT_SD")]
    public void APuzzleIsSkippedByAWatchedAd(string panelName)
    {
        EnterCity(SD);
        BaseGamePanel panel = Object.FindObjectsOfType<BaseGamePanel>().Single(p => p.GetType().Name == panelName);
        // Each panel name is matched to its task and to the element that opens its pop-up:
        // elementContent for the maze and the tiles, winTrigger for the pails.
        AT_IssueTask task = panel is TC_Game2_YYHS_SD ? Get<AT_IssueTask_YYHS_SD>() : panel is TC_Game0_JDJZ_SD ? Get<AT_IssueTask_JDJZ_SD>() : (AT_IssueTask)Get<AT_IssueTask_FLTT_SD>();
        Component opener = task is AT_IssueTask_YYHS_SD yyhs ? yyhs.elementContent : task is AT_IssueTask_JDJZ_SD jdjz ? jdjz.elementContent : ((AT_IssueTask_FLTT_SD)task).winTrigger;
        Tap(task.triggerEle, 3);
        Tap(opener, 1);
        Assert.True(panel.main.activeInHierarchy);
        Click(panelName + "/main/btn_Skip", 4);
        Assert.False(panel.main.activeInHierarchy);
        // Skipping the maze moves the player onto yuhe's position.
        if (panel is TC_Game2_YYHS_SD maze) Assert.Equal(maze.yuhe.anchoredPosition, maze.player.anchoredPosition);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheTilePuzzleIsSolvedBySwappingItsTilesBack()
    {
        EnterCity(SD);
        AT_IssueTask_JDJZ_SD task = Get<AT_IssueTask_JDJZ_SD>();
        TC_Game0_JDJZ_SD puzzle = Get<TC_Game0_JDJZ_SD>();
        Tap(task.triggerEle, 3);
        Tap(task.elementContent, 1);
        Assert.True(puzzle.main.activeInHierarchy);
        AT_TaskBox_JDJZ_SD[] tiles = puzzle.box;
        // Each round takes the first tile whose index differs from its slot and swaps it with the
        // tile in the slot it belongs to. For example, a tile with index 3 in slot 0 is swapped
        // with tiles[3]. The loop re-reads tiles each round, so it expects the game to reorder box
        // as tiles swap.
        for (int place = 0; place < tiles.Length; place++)
        {
            AT_TaskBox_JDJZ_SD wrong = tiles.FirstOrDefault(t => t.index != tiles.ToList().IndexOf(t));
            if (wrong == null) break;
            AT_TaskBox_JDJZ_SD other = tiles[wrong.index];
            Tap(wrong, 0.1f);
            Tap(other, 0.1f);
        }
        StandIn.Run(4);
        Assert.False(puzzle.main.activeInHierarchy);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void WaterIsPouredUntilThePailHoldsEight()
    {
        EnterCity(SD);
        AT_IssueTask_FLTT_SD task = Get<AT_IssueTask_FLTT_SD>();
        TC_Game5_FLTT_SD pails = Get<TC_Game5_FLTT_SD>();
        Tap(task.triggerEle, 3);
        Tap(task.winTrigger, 1);
        Assert.True(pails.main.activeInHierarchy);
        // (5, 0, 6) in pails of 10, 5 and 6 → (8, 0, 3)
        foreach (var (from, to) in new[] { (3, 1), (3, 2), (1, 3), (3, 2), (2, 1), (3, 2), (1, 3), (3, 2) })
        {
            // Each step taps the source pail and then the target, giving 2.2 s for the pour.
            // Traced, the eight pours give (10,0,1), (10,1,0), (4,1,6), (4,5,2), (9,0,2), (9,2,0),
            // (3,2,6) and (3,5,3).
            Tap(pails.tong[from - 1], 0.2f);
            Tap(pails.tong[to - 1], 2.2f);
        }
        // The pop-up is still open here because no pail holds 8 yet.
        Assert.True(pails.main.activeInHierarchy);
        Tap(pails.tong[1], 0.2f);
        // Pail 2 poured into pail 1 makes (8,0,3), and the 6 s wait lets the pop-up close.
        Tap(pails.tong[0], 6);
        Assert.False(pails.main.activeInHierarchy);
        Assert.False(task.winTrigger.enabled);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheFloatingRunIsWonByLastingItsThirtySecondsOrSkippedByAd()
    {
        EnterCity(SD);
        AT_IssueTask_WQGJ_SD task = Get<AT_IssueTask_WQGJ_SD>();
        TC_Game3_WQGJ_SD run = Get<TC_Game3_WQGJ_SD>();
        Tap(task.triggerEle, 3);
        // The run is still open after 30 s, and 9 s more closes it.
        Tap(task.winTrigger, 30);
        Assert.True(run.main.activeInHierarchy);
        StandIn.Run(9);
        Assert.False(run.main.activeInHierarchy);
        CollectSouvenir(task, SD, 1, task.finishElement);

        // Re-entering with a save edit that clears this souvenir lets the same task be played
        // again, this time skipped by ad after 5 s.
        EnterCity(SD, s => s.LevelDataAsset.GetLevelDataForID(SD).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_WQGJ_SD>();
        run = Get<TC_Game3_WQGJ_SD>();
        Tap(task.triggerEle, 3);
        Tap(task.winTrigger, 5);
        Click("TC_Game3_WQGJ_SD/main/btn_Skip", 4);
        Assert.False(run.main.activeInHierarchy);
        Assert.False(task.winTrigger.enabled);
        NoErrors();
    }

    /// <summary>Tasks whose own code changes how found items count (a delayed count, own lines, a changed chat).</summary>
    [Theory, InlineData("AT_IssueTask_LFYZS_SD"), InlineData("AT_IssueTask_LZZY_SD"), InlineData("AT_IssueTask_SGSCL_SD")]
    public void ATaskWhoseItemsAreFoundIsCompletedAndItsSouvenirTaken(string name) => ItemsFoundToSouvenir(SD, name);

    [Fact]
    public void TheGelatinIsMadeOnceTheDonkeyHasWalkedOffAndItsHideIsReady()
    {
        EnterCity(SD);
        AT_IssueTask_SGAJG_SD task = Get<AT_IssueTask_SGAJG_SD>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 0.5f);
        // Element 0 is tapped first, yet after all five taps the count reads 4/5, so that first
        // tap does not count.
        for (int i = 1; i < 5; i++) Tap(task.ATelements[i], 0.5f);
        Assert.Equal("4/5", SlotCount);
        // The hide sprite is not yet on element 0 after 29 s, but it is 2 s later.
        Tap(task.lv, 29);
        Assert.NotEqual(task.eJiao, task.ATelements[0].ElementContent.SprteR.sprite);
        StandIn.Run(2);
        Assert.Equal(task.eJiao, task.ATelements[0].ElementContent.SprteR.sprite);
        // Element 0, now showing the gelatin, is tapped again for the fifth count.
        Tap(task.ATelements[0], 2);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AfterTheRiddlesAWrongPickFails()
    {
        EnterCity(SD);
        AT_IssueTask_SDQSP_SD task = Get<AT_IssueTask_SDQSP_SD>();
        Tap(task.triggerEle, 3);
        // Element 1 cannot be tapped at first, and its collider is on after 100 s.
        Assert.False(task.ATelements[1].ElementContent.Box2D.enabled);
        StandIn.Run(100);
        Assert.True(task.ATelements[1].ElementContent.Box2D.enabled);
        // Picking element 0 instead fails the task, and the task slot leaves the collect box.
        Tap(task.ATelements[0], 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void AfterTheRiddlesTheOneWhoAnsweredBestIsPicked()
    {
        EnterCity(SD);
        AT_IssueTask_SDQSP_SD task = Get<AT_IssueTask_SDQSP_SD>();
        // The 103 s wait covers taking the task and the riddles in one go.
        Tap(task.triggerEle, 103);
        Tap(task.ATelements[1], 2);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void CouplesAreMatchedBySwappingWithinEachRow()
    {
        EnterCity(SD);
        AT_IssueTask_PD_SD task = Get<AT_IssueTask_PD_SD>();
        Tap(task.triggerEle, 3);
        Vector3 first = task.man[0].transform.position;
        // A woman tapped after a man is not swapped with him, so man 0 stays where he was. Man 1,
        // tapped next, takes man 0's place, so man 0 was still the pending pick.
        Tap(task.man[0], 0.6f);
        Tap(task.woMan[0], 0.6f);
        Assert.Equal(first, task.man[0].transform.position);
        Tap(task.man[1], 0.6f);
        Assert.Equal(first, task.man[1].transform.position);
        foreach (var (a, b) in new[] { (task.man[2], task.man[3]), (task.woMan[0], task.woMan[1]) })
        {
            Tap(a, 0.6f);
            Tap(b, 0.6f);
        }
        // No success notice comes before the last pair, women 2 and 3, is swapped.
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.woMan[2], 0.6f);
        Tap(task.woMan[3], 2);
        CollectSouvenir(task, SD, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheDialIsTurnedThroughItsTenMarksAndItsPrizeGivesSouvenir12()
    {
        EnterCity(SD);
        TC_Game1_CHDHL_SD dial = Get<TC_Game1_CHDHL_SD>();
        Tap(Find("CHDHL").transform, 1);
        Assert.True(dial.main.activeInHierarchy);
        // 10, 11, 0, 1, 0, 1, 2, 1, 0, 11 (a step left adds one, a step right takes one): a wrong first mark lights nothing
        Tap(dial.leftBtn, 1.2f);
        Assert.DoesNotContain(dial.lights, l => l.activeSelf);
        Tap(dial.rightBtn, 1.2f);
        // The prop must stay hidden until the final step. After it, every light is on and the left
        // button's collider is off.
        foreach (bool left in new[] { false, false, true, true, true, false, true, true, false, false, false })
        {
            Assert.False(dial.prop.gameObject.activeSelf);
            Tap(left ? dial.leftBtn : dial.rightBtn, 1.2f);
        }
        Assert.True(dial.lights.All(l => l.activeSelf));
        Assert.True(dial.prop.gameObject.activeSelf);
        Assert.False(dial.leftBtn.Box2D.enabled);
        Tap(dial.prop.ElementContent, 1);
        // The prize sets souvenir index 12 directly rather than through a task's achievementID.
        Assert.True(SouvenirsOf(SD)[12]);
        NoErrors();
    }

    [Fact]
    public void EachAskerIsBroughtWhatTheyLostAndAFalseSceptreFailsTheTask()
    {
        EnterCity(SD);
        AT_IssueTask_SHLCB_SD task = Get<AT_IssueTask_SHLCB_SD>();
        Tap(task.triggerEle, 3);
        Assert.False(task.propBox[0].enabled);
        // Pairs of asker and the element of what they lost. Tapping the asker enables propBox[prop
        // - 3]; for example, asker 2 enables propBox[3] for element 6.
        foreach (var (asker, prop) in new[] { (0, 3), (1, 4), (2, 6) })
        {
            Tap(task.ATelements[asker], 1);
            Assert.True(task.propBox[prop - 3].enabled);
            Tap(task.ATelements[prop], 1);
            // This is checked before asker 1 is given the prop. Only asker 0's return counts so
            // far, so picking a prop up does not count.
            if (asker == 1) Assert.Equal("1/3", SlotCount);
            Tap(task.ATelements[asker], 1);
        }
        StandIn.Run(1);
        CollectSouvenir(task, SD, 1, task.finishElement);

        // On the replay, element 5 brought to asker 1 fails the task, and its slot leaves the
        // collect box.
        EnterCity(SD, s => s.LevelDataAsset.GetLevelDataForID(SD).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_SHLCB_SD>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[1], 1);
        Tap(task.ATelements[5], 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }
}
