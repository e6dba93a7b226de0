/*
 * Plays each of LN's tasks end to end with the LevelPlayTest helpers: enter the city, get the task
 * and its pop-up panel by type, tap the trigger, then play, fail or skip, and collect the
 * souvenir. Each Open helper keeps one order: EnterCity before Get, and the trigger tap with its
 * wait before the panel is checked as open. On the failure paths the fail pop-up is closed, and
 * the test either retries, which keeps the panel open, or gives up, after which the collect box
 * holds no souvenir model. Every test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>LN's own tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelLNTests : LevelPlayTest
{
    /// <summary>
    /// City id passed to EnterCity and CollectSouvenir, and used to index the level data when a
    /// test marks souvenirs as already got.
    /// </summary>
    const int City = 15;

    (AT_IssueTask_ZSH_LN, TC_Game2_ZSH_LN) OpenZSH()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZSH_LN>();
        var panel = Get<TC_Game2_ZSH_LN>();
        // The 3.5 passed with the tap gives the pop-up time to open before main is checked.
        Tap(task.triggerEle, 3.5f);
        Assert.True(panel.main.activeInHierarchy);
        return (task, panel);
    }

    /// <summary>Swaps pieces until each sits in its own place.</summary>
    static void Order(TC_Game2_ZSH_LN panel)
    {
        AT_TaskItem_ZSH_LN[] pieces = panel.aT_TaskItem_ZSH_LN;
        for (int i = 0; i < pieces.Length; i++)
        {
            // For slot i, finds the out-of-place piece whose index is i, which is the piece that
            // belongs there. Example: with indexes 2,0,1, at i = 0 this is the piece in slot 1.
            AT_TaskItem_ZSH_LN misplaced = pieces.FirstOrDefault(p => p.index != System.Array.IndexOf(pieces, p) && p.index == i);
            // Nothing to do when slot i already holds its own piece or no misplaced piece claims
            // i.
            if (misplaced == null || pieces[i].index == i) continue;
            // Pressing the misplaced piece and then the piece in slot i is relied on to exchange
            // their indexes; the assertion after the loop checks that every slot ends matching.
            Press(misplaced, 0);
            Press(pieces[i], 0);
        }
        Assert.All(pieces, p => Assert.Equal(System.Array.IndexOf(pieces, p), p.index));
    }

    [Fact]
    public void TheOrderingGameOpensFromItsTaskAndItsRightOrderCompletesIt()
    {
        var (task, panel) = OpenZSH();
        Order(panel);
        // Submits the arrangement; the 4 leaves time for the panel to close before it is checked.
        Click("TC_Game2_ZSH_LN/main/btn_Sure", 4);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AWrongOrderFailsTheOrderingGameKeptOnRetryAndGivenUp()
    {
        var (task, panel) = OpenZSH();
        // Submits the start order unchanged, which this test expects to fail.
        Click("TC_Game2_ZSH_LN/main/btn_Sure", 2.5f);
        // Retrying keeps the panel open for a second try.
        CloseFailThen(retry: true);
        Assert.True(panel.main.activeInHierarchy);
        Click("TC_Game2_ZSH_LN/main/btn_Sure", 2.5f);
        // Giving up closes the panel.
        CloseFailThen(retry: false);
        Assert.False(panel.main.activeInHierarchy);
        // No souvenir model in the collect box shows the souvenir was not granted.
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheOrderingGameIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenZSH();
        // The ad skip completes the game without any play, so the souvenir can be collected
        // straight away.
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    (AT_IssueTask_JCB_LN, TC_Game3_JCB_LN) OpenJCB()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JCB_LN>();
        var panel = Get<TC_Game3_JCB_LN>();
        Tap(task.triggerEle, 3.5f);
        Assert.True(panel.main.activeInHierarchy);
        return (task, panel);
    }

    /// <summary>Fires three times, each when the crosshair is (or is not) on a bird.</summary>
    static void Shoot(TC_Game3_JCB_LN panel, bool onBird)
    {
        for (int shot = 0; shot < 3; shot++)
        {
            // Ticks up to 400 frames of 1/30 s (about 13.3 s) until the crosshair shows yesHit
            // exactly when a bird is wanted. The assertion then fails the test if that state never
            // came.
            for (int frame = 0; frame < 400 && (panel.crosshair.sprite == panel.yesHit) != onBird; frame++) StandIn.Tick(1 / 30f);
            Assert.Equal(onBird, panel.crosshair.sprite == panel.yesHit);
            Click("TC_Game3_JCB_LN/main/btn_Fire", 0.5f);
        }
    }

    [Fact]
    public void ThreeBirdsShotWithThreeShotsCompleteTheShootingTask()
    {
        var (task, panel) = OpenJCB();
        Shoot(panel, true);
        // Gives the three hits time to finish and the panel time to close.
        StandIn.Run(4);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ShotsThatMissFailTheShootingGameRetriedThenGivenUp()
    {
        var (task, panel) = OpenJCB();
        Shoot(panel, false);
        StandIn.Run(2.5f);
        CloseFailThen(retry: true);
        // The retry is checked by every blood object being active.
        Assert.All(panel.blood, b => Assert.True(b.activeSelf));
        Shoot(panel, false);
        StandIn.Run(2.5f);
        CloseFailThen(retry: false);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheShootingGameIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenJCB();
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    /// <summary>
    /// Colour-button indexes to press in turn, one row per bird. OpenZXMN picks the row by the
    /// index of the bird that is shown.
    /// </summary>
    static readonly int[][] ColourAnswers = { new[] { 0, 1, 5 }, new[] { 3, 1, 4 }, new[] { 1, 4, 3 } };

    (AT_IssueTask_ZXMN_LN, TC_Game4_ZXMN_LN, int[]) OpenZXMN()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZXMN_LN>();
        var panel = Get<TC_Game4_ZXMN_LN>();
        Tap(task.triggerEle, 3);
        // After the trigger, a tap on the first task element is what opens the colouring panel.
        Tap(task.ATelements[0], 1);
        Assert.True(panel.main.activeInHierarchy);
        // FindIndex gives -1 when no bird is active, and ColourAnswers[-1] would then throw.
        int shown = System.Array.FindIndex(panel.bird, b => b.activeSelf);
        return (task, panel, ColourAnswers[shown]);
    }

    [Fact]
    public void TheBirdColouredInItsOwnColoursCompletesTheColouringTask()
    {
        var (task, panel, answer) = OpenZXMN();
        // Presses the row's buttons in order; the 4 s run lets the panel close.
        foreach (int colour in answer) Press(panel.btns[colour], 0);
        StandIn.Run(4);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AWrongColourFailsTheColouringTaskAtOnce()
    {
        var (task, panel, answer) = OpenZXMN();
        Press(panel.btns[answer[0]], 0);
        Press(panel.btns[answer[1]], 0);
        // Index 2 is in no answer row, so this third press is wrong whichever bird is shown.
        Press(panel.btns[2], 2.5f);
        // Only the fail pop-up is closed: no retry is offered, and the panel is already shut.
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheColouringIsSkippedByAWatchedAd()
    {
        var (task, panel, _) = OpenZXMN();
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    (AT_IssueTask_ZCFM_LN, TC_Game5_ZCFM_LN) OpenZCFM()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZCFM_LN>();
        var panel = Get<TC_Game5_ZCFM_LN>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Assert.True(panel.main.activeInHierarchy);
        return (task, panel);
    }

    /// <summary>Puts the props (by their start place) into the slots in turn.</summary>
    static void Fill(TC_Game5_ZCFM_LN panel, params int[] props)
    {
        // Slot by slot, presses the prop at its start place props[slot] and then the slot's
        // button. Fill(panel, 0, 1, 4, 3, 2, 5) puts prop 4 into slot 2.
        for (int slot = 0; slot < props.Length; slot++)
        {
            Press(panel.againProp[props[slot]], 0);
            Press(panel.btnPos[slot], 0);
        }
        StandIn.Run(0.5f);
    }

    [Fact]
    public void ThePropsWeighedAndSlottedLightestFirstCompleteTheBalanceTask()
    {
        var (task, panel) = OpenZCFM();
        // Weighs prop 2 on pan0 against prop 4 on pan1. The beam's z angle is then expected to be
        // 10 when rounded to one decimal place.
        Press(panel.againProp[2], 0);
        Click("TC_Game5_ZCFM_LN/main/pan0", 0);
        Press(panel.againProp[4], 0);
        Click("TC_Game5_ZCFM_LN/main/pan1", 1);
        Assert.Equal(10, panel.tianpin.localEulerAngles.z, 1);
        // Each pan is clicked again before the slotting starts.
        Click("TC_Game5_ZCFM_LN/main/pan0", 0);
        Click("TC_Game5_ZCFM_LN/main/pan1", 1);

        // The lightest-first order, given by start place.
        Fill(panel, 0, 1, 4, 3, 2, 5);
        StandIn.Run(3.5f);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void PropsSlottedOutOfOrderFailTheBalanceGameRetriedThenGivenUp()
    {
        var (task, panel) = OpenZCFM();
        // The plain start order 0 to 5 is expected to fail.
        Fill(panel, 0, 1, 2, 3, 4, 5);
        StandIn.Run(2);
        CloseFailThen(retry: true);
        // After the retry, each prop's recorded parent has to match its current transform parent.
        Assert.All(panel.againProp, p => Assert.Equal(p.parent, p.transform.parent));
        Fill(panel, 0, 1, 2, 3, 4, 5);
        StandIn.Run(2);
        CloseFailThen(retry: false);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheBalanceGameIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenZCFM();
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheHerbsAreCountedByKindInTheBubbleAndTheTwelfthCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XYYD_LN>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[1], 1);
        Tap(task.ATelements[10], 1);
        // After elements 1 and 10, the bubble shows 1/2 for the first kind and 1/2 for the last,
        // with 0/2 for the ones checked between, and the slot count is 2 of 12.
        Assert.Contains("文本2500<color=#8C1111>1/2</color>文本2501<color=#8C1111>0/2</color>", Bubble);
        Assert.EndsWith("文本2504<color=#8C1111>0/2</color>文本2505<color=#8C1111>1/2</color>", Bubble);
        Assert.Equal("2/12", SlotCount);
        // The other ten elements; the twelfth find completes the task.
        foreach (int i in new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 11 }) Tap(task.ATelements[i], 0.5f);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheDogTalksOnAtEachTapUpToItsLastLineAndItsFoundItemsShowTheBone()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_ZCSC_LN>();
        // The dog's trigger starts at the dog's own position.
        Assert.Equal(task.dong.localPosition, task.triggerEle.transform.localPosition);
        Tap(task.triggerEle, 3);
        Assert.Contains("文本2516", Bubble);
        // Six more taps reach the last line, and the bubble then equals it exactly.
        for (int i = 0; i < 6; i++) Tap(task.triggerEle, 3);
        Assert.Equal("文本2521", Bubble);
        Assert.False(task.guTou.activeSelf);
        // The bone is hidden until every item has been found.
        foreach (AT_TaskItem item in task.ATelements) Tap(item, 0.5f);
        Assert.True(task.guTou.activeSelf);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheWaterTaskComesOnlyAfterTheTreeRootAndItsItemsOpenToThePeopleAndTheShakenTree()
    {
        EnterCity(City);
        Tap(Get<AT_IssueTask_SMGS_LN>().triggerEle, 3);
        // Without souvenir 13, tapping the trigger starts nothing, so the collect box has no
        // model.
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        // Re-enters the city with souvenir 13 marked as got in the save, which opens the task.
        EnterCity(City, save => save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[13] = true);
        var task = Get<AT_IssueTask_SMGS_LN>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[6], 1);
        Tap(task.ATelements[0], 1);
        // Only one of the two taps above counts toward 1/7; element 0 is tapped again after the
        // people.
        Assert.Equal("1/7", SlotCount);
        // Tapping every person shows all the water objects.
        foreach (ChatElement person in task.ren) Tap(person, 0.5f);
        Assert.All(task.shui, w => Assert.True(w.activeSelf));
        Tap(task.ATelements[0], 1);
        Tap(task.ATelements[1], 1);
        Assert.Equal("3/7", SlotCount);
        // Three taps on the tree, then 2.5 s, hide the tree and open elements 2 to 5.
        for (int i = 0; i < 3; i++) Tap(task.shu, 1.2f);
        StandIn.Run(2.5f);
        Assert.False(task.shu.gameObject.activeSelf);
        for (int i = 2; i < 6; i++) Tap(task.ATelements[i], 0.5f);
        CollectFromNotice(task, City);
        NoErrors();
    }

    AT_IsuueTask_LSDLB_LN StartShopping()
    {
        EnterCity(City);
        var task = Get<AT_IsuueTask_LSDLB_LN>();
        // The long wait lets the shopping start and its skip button show.
        Tap(task.triggerEle, 8);
        Assert.True(task.skipBtn.activeInHierarchy);
        return task;
    }

    [Fact]
    public void GoodsBoughtForBetween31And32WithinTheTimeCompleteTheShoppingTask()
    {
        var task = StartShopping();
        // Buys items 0 and 1, which the test name puts within 31 to 32; the timer text is then
        // empty.
        Tap(task.ATelements[0], 0.5f);
        Tap(task.ATelements[1], 0.5f);
        Assert.Equal("", task.timer.text);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheShoppingTimeRunningOutFailsTheTaskRetriedThenGivenUp()
    {
        var task = StartShopping();
        Tap(task.ATelements[2], 0.5f);
        Tap(task.ATelements[1], 0.5f);
        // Items 2 and 1 add up to 36, outside the range, so the timer keeps running.
        Assert.Equal("36", task.sum.text);
        // 33 s runs the timer down to 0 and brings up the fail pop-up.
        StandIn.Run(33);
        Assert.Equal("0", task.timer.text);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        // The ad button on the retry pop-up restarts the task; item 1's collider being enabled
        // again shows it is tappable.
        Click("GameAgainTC(Clone)/main/obj_Ad", 1.5f);
        Assert.True(task.ATelements[1].ElementContent.Box2D.enabled);
        StandIn.Run(33);
        CloseFailThen(retry: false);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheShoppingIsSkippedByAWatchedAd()
    {
        var task = StartShopping();
        // After the skip button, no fail pop-up comes in 30 s, which is longer than the time
        // limit.
        Press(task.skipBtn.transform, 1);
        Assert.False(task.skipBtn.activeSelf);
        StandIn.Run(30);
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        CollectFromNotice(task, City);
        NoErrors();
    }

    /// <summary>A seed whose first draws of Random.Range(0, 4) are (or are not) the slip that fails the fishing task.</summary>
    static int SeedFor(bool slipFirst) => Enumerable.Range(0, 1000).First(seed =>
    {
        var r = new System.Random(seed);
        int[] draws = { r.Next(0, 4), r.Next(0, 4), r.Next(0, 4) };
        return slipFirst ? draws[0] == 2 : !draws.Contains(2);
    });

    [Fact]
    public void TheFishingTaskCompletesWhenNoPickSlipsAndFailsAtASlip()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JHQ_LN>();
        Tap(task.triggerEle, 3);
        // Seeds UnityEngine.Random before the first pick.
        Random.InitState(SeedFor(true));
        Tap(task.ATelements[0], 2.5f);
        // After the slip, every element's collider is disabled.
        Assert.All(task.ATelements, e => Assert.False(e.ElementContent.Box2D.enabled));
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        // Re-entering the city starts the task over for the passing run.
        EnterCity(City);
        task = Get<AT_IssueTask_JHQ_LN>();
        Tap(task.triggerEle, 3);
        Random.InitState(SeedFor(false));
        foreach (AT_TaskItem item in task.ATelements) Tap(item, 0.3f);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void EachDuckItemFoundRevealsTheNextEgg()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YW_LN>();
        // No egg shows before the task is taken.
        Assert.DoesNotContain(task.egg, e => e.activeSelf);
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[2], 1);
        // Eggs follow the order of finds, not element indexes: finding element 2 first shows only
        // egg 0.
        Assert.True(task.egg[0].activeSelf);
        Assert.False(task.egg[1].activeSelf);
        Tap(task.ATelements[0], 1);
        Tap(task.ATelements[1], 1);
        Assert.All(task.egg, e => Assert.True(e.activeSelf));
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheNetTaskComesAfterSouvenirNineAndCountsTheBirdCatcherAsItsLastItem()
    {
        EnterCity(City);
        Tap(Get<AT_IssueTask_JNB_LN>().triggerEle, 3);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        // With souvenir 9 marked as got, the net task becomes available.
        EnterCity(City, save => save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[9] = true);
        var task = Get<AT_IssueTask_JNB_LN>();
        // Four items, with jcb_TriggerElement null, and the count starts at 0 of 4.
        Assert.Equal(4, task.ATelements.Count);
        Assert.True(task.jcb_TriggerElement == null);
        Tap(task.triggerEle, 3);
        Assert.Equal("0/4", SlotCount);
        foreach (AT_TaskItem item in task.ATelements) Tap(item, 0.5f);
        CollectFromNotice(task, City);
        NoErrors();
    }
}
