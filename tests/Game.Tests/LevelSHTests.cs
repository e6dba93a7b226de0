/*
 * Plays level SH's achievement tasks and mini-game pop-ups, each to its souvenir through
 * CollectSouvenir and, where the task can fail, to the fail pop-up being closed with nothing
 * collected. Each test enters the level, fetches the task or pop-up component with Get, and drives
 * it with taps and clicks. Where a task has to be played again after its souvenir was collected,
 * the test re-enters with a save edit that clears that task's SouvenirIsGet entry, so the task is
 * offered again. Random outcomes are pinned before the draw, either by seeding Random or by
 * writing the bubble states directly. The facts end with NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>SH's own achievement tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelSHTests : LevelPlayTest
{
    /// <summary>
    /// Level id, used both to enter the level and to index its save data through GetLevelDataForID.
    /// </summary>
    const int SH = 13;

    /// <summary>The fail pop-up closed: the task is given up and its slot is free, with no souvenir.</summary>
    static void Failed(AT_IssueTask task)
    {
        StandIn.Run(2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Assert.False(Save.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID]);
    }

    [Fact]
    public void TheRecordPlayerPlaysItsNotesInOrderOrFailsOnAWrongOne()
    {
        EnterCity(SH);
        AT_IssueTask_LCP_SH task = Get<AT_IssueTask_LCP_SH>();
        // The trigger tap starts the task. Tapping ATelements[0] then shows CJ, which must be
        // active before triggerBox can be used.
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Assert.True(task.CJ.activeInHierarchy);
        Tap(task.triggerBox, 3);
        // The right order is 2, 3, 1, 4 and then element 5. The four notes alone must not bring up
        // the success pop-up, so completion comes only with element 5.
        foreach (int note in new[] { 2, 3, 1, 4 }) Tap(task.ATelements[note], 0.2f);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.ATelements[5], 2);
        CollectSouvenir(task, SH, 1, task.finishElement);

        // The collect above set this task's SouvenirIsGet entry. Clearing it in the save lets the
        // same task be played again for the failing run.
        EnterCity(SH, s => s.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_LCP_SH>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Tap(task.triggerBox, 3);
        // Note 2 is the right first note, but note 1 comes where 3 is expected, so the task fails.
        Tap(task.ATelements[2], 0.2f);
        Tap(task.ATelements[1], 0.2f);
        Failed(task);
        NoErrors();
    }

    /// <summary>
    /// Clicks btns followed by each character of keys, so "12" clicks btns1 and then btns2. It
    /// always ends with btns9 and lets 1 s run. Every click must land, or the assertion fails.
    /// </summary>
    static void Dial(string keys)
    {
        foreach (char k in keys) Assert.True(StandIn.Click(Find("TC_Game1_SHRX_SH/main/btns" + k)));
        Assert.True(StandIn.Click(Find("TC_Game1_SHRX_SH/main/btns9")));
        StandIn.Run(1);
    }

    [Fact]
    public void ThePhoneIsDialledWithItsNumberOrTheTaskFails()
    {
        EnterCity(SH);
        AT_IssueTask_SHRX_SH task = Get<AT_IssueTask_SHRX_SH>();
        TC_Game1_SHRX_SH phone = Get<TC_Game1_SHRX_SH>();
        Tap(task.triggerEle, 4);
        Assert.True(phone.main.activeInHierarchy);
        // Seven digits are one short of the eight-digit number the second run dials, and they fail
        // the task. The pop-up must be closed afterwards.
        Dial("1234567");
        Failed(task);
        Assert.False(phone.main.activeInHierarchy);

        // No save edit is needed here, because the failing run collected nothing.
        EnterCity(SH);
        task = Get<AT_IssueTask_SHRX_SH>();
        phone = Get<TC_Game1_SHRX_SH>();
        Tap(task.triggerEle, 4);
        // A stray 0 is typed and exitBtn pressed before dialling. The text check below shows the 0
        // leaves no trace in the number.
        Assert.True(StandIn.Click(Find("TC_Game1_SHRX_SH/main/btns0")));
        Assert.True(StandIn.Click(Find("TC_Game1_SHRX_SH/main/exitBtn")));
        Dial("12345678");
        Assert.Equal("12345678", phone.txt.text);
        Assert.False(phone.main.activeInHierarchy);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheDialsAreTurnedToTheirNumber()
    {
        EnterCity(SH);
        AT_IssueTask_YLYMP_SH task = Get<AT_IssueTask_YLYMP_SH>();
        TC_Game0_YLYMP_SH panel = Get<TC_Game0_YLYMP_SH>();
        Tap(task.triggerEle, 4);
        // Dial d gets turns[d] taps, and dial 0 gets ten extra, 4 + 10 = 14 in all. The test
        // expects those 14 taps to leave dial 0 where 4 taps would.
        int[] turns = { 4, 8, 6, 3, 2, 3 };
        for (int d = 0; d < turns.Length; d++)
            for (int i = 0; i < turns[d] + (d == 0 ? 10 : 0); i++)
            {
                // Checked before every tap, so the pop-up must stay open until the last dial is
                // set.
                Assert.True(panel.main.activeInHierarchy);
                Assert.True(StandIn.Click(panel.btns[d].gameObject));
            }
        // Dial 5 was tapped 3 times and must show figureSpr[2].
        Assert.Equal(panel.figureSpr[2], panel.btns[5].image.sprite);
        // After one more second the finished pop-up closes on its own.
        StandIn.Run(1);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheVaseWithTwoInsideIsFoundOrThreeMissesAreGivenUp()
    {
        EnterCity(SH);
        AT_IssueTask_HB_SH task = Get<AT_IssueTask_HB_SH>();
        Tap(task.triggerEle, 3);
        // Seed 9 fixes the random draw so that the second vase tapped shows the doubleperson
        // sprite.
        Random.InitState(9);
        Tap(task.ATelements[0], 0.3f);
        Tap(task.ATelements[1], 2);
        Assert.Equal(task.doubleperson, task.sprRender[1].sprite);
        CollectSouvenir(task, SH, 1, task.finishElement);

        EnterCity(SH, s => s.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_HB_SH>();
        Tap(task.triggerEle, 3);
        // With seed 0, no vase shows doubleperson after all of ATelements have been tapped, so
        // every tap is a miss.
        Random.InitState(0);
        foreach (AT_TaskItem vase in task.ATelements) Tap(vase, 0.3f);
        Assert.DoesNotContain(task.doubleperson, task.sprRender.Select(r => r.sprite));
        StandIn.Run(3);
        // Closing the fail pop-up brings up GameAgainTC. Its obj_Close gives up instead of
        // retrying, so no souvenir may be offered afterwards.
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Close", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheTwoBoxesThatKeptStillArePickedAfterTheFlicker()
    {
        EnterCity(SH);
        AT_IssueTask_MB_SH task = Get<AT_IssueTask_MB_SH>();
        // The 6 s after the trigger cover the boxes' flicker, after which yesBtn must be showing.
        Tap(task.triggerEle, 6);
        Assert.True(task.yesBtn.gameObject.activeInHierarchy);
        Click("yesBtn");
        // Boxes 2 and 4 are the ones that kept still. After the first of them, no fail pop-up may
        // have appeared.
        Tap(task.ATelements[2], 0.3f);
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        Tap(task.ATelements[4], 2);
        // The task pop-up's obj_Close stays hidden until the souvenir is collected, and only shows
        // after that.
        Assert.False(task.tc.obj_Close.activeSelf);
        CollectSouvenir(task, SH, 1, task.finishElement);
        Assert.True(task.tc.obj_Close.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AFlickeringBoxPickedFailsAndIsRetriedByAd()
    {
        EnterCity(SH);
        AT_IssueTask_MB_SH task = Get<AT_IssueTask_MB_SH>();
        Tap(task.triggerEle, 6);
        Click("yesBtn");
        // Box 1 flickered, so picking it fails the task.
        Tap(task.ATelements[1], 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        // Watching the ad through obj_Ad retries the task. The trigger and yesBtn then have to be
        // used again before the boxes can be picked.
        Click("GameAgainTC(Clone)/main/obj_Ad", 5);
        Tap(task.triggerEle, 1);
        Click("yesBtn");
        Tap(task.ATelements[2], 0.3f);
        Tap(task.ATelements[4], 2);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }

    /// <summary>
    /// Pane to wipe in each of the five rounds, for example pane 8 in round 1. Before each round,
    /// triggerEle must already stand at pos of that round.
    /// </summary>
    static readonly int[] Panes = { 0, 8, 4, 10, 11 };

    [Fact]
    public void TheWindowsAreWipedInTheOrderAsked()
    {
        EnterCity(SH);
        AT_IssueTask_SHCQ_SH task = Get<AT_IssueTask_SHCQ_SH>();
        Tap(task.triggerEle, 2);
        for (int round = 0; round < Panes.Length; round++)
        {
            // Where triggerEle stands shows which round is being asked. A wrong position means the
            // round order has drifted.
            Assert.Equal(task.pos[round].localPosition, task.triggerEle.transform.localPosition);
            Tap(task.ATelements[Panes[round]], 1);
        }
        StandIn.Run(1);
        Assert.False(task.tc.obj_Close.activeSelf);
        CollectSouvenir(task, SH, 1, task.finishElement);
        Assert.True(task.tc.obj_Close.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AWrongWindowFailsAndTheRetryStartsFromTheFirst()
    {
        EnterCity(SH);
        AT_IssueTask_SHCQ_SH task = Get<AT_IssueTask_SHCQ_SH>();
        Tap(task.triggerEle, 2);
        Tap(task.ATelements[0], 1);
        // Round 1 asks for pane 8, so tapping pane 0 a second time fails.
        Tap(task.ATelements[0], 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Ad", 2);
        // After the ad retry, triggerEle is back at pos[0], so the whole Panes order has to be
        // wiped again from the start.
        Assert.Equal(task.pos[0].localPosition, task.triggerEle.transform.localPosition);
        foreach (int pane in Panes) Tap(task.ATelements[pane], 1);
        StandIn.Run(1);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void EachPersonIsAnsweredByTheirRightBubbleOrAWrongOneFailsTheTask()
    {
        EnterCity(SH);
        AT_IssueTask_JDHCB_SH task = Get<AT_IssueTask_JDHCB_SH>();
        Tap(task.triggerEle, 2);
        // btns[0] of each person is their right bubble. The failing run below uses btns[1] of the
        // first person.
        foreach (AT_TaskItem person in task.ATelements) Tap(((AT_TaskItem_JDHCB_SH)person).btns[0], 0.5f);
        StandIn.Run(2);
        CollectSouvenir(task, SH, 1, task.finishElement);

        EnterCity(SH, s => s.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_JDHCB_SH>();
        Tap(task.triggerEle, 2);
        Tap(((AT_TaskItem_JDHCB_SH)task.ATelements[0]).btns[1], 1);
        Failed(task);
        NoErrors();
    }

    [Fact]
    public void TheCouplesRequestsAreMetOneByOneAndTheDecoyFailsTheLast()
    {
        EnterCity(SH);
        AT_IssueTask_OBLEVIO_SH task = Get<AT_IssueTask_OBLEVIO_SH>();
        Tap(task.triggerEle, 1);
        for (int request = 0; request < 3; request++)
        {
            // A request's item cannot be tapped until triggerEle is tapped again to ask for it, so
            // its Box2D starts disabled.
            Assert.False(task.ATelements[request].ElementContent.Box2D.enabled);
            Tap(task.triggerEle, 1);
            Tap(task.ATelements[request], 1);
        }
        StandIn.Run(1);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();

        EnterCity(SH, s => s.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_OBLEVIO_SH>();
        Tap(task.triggerEle, 1);
        for (int request = 0; request < 2; request++)
        {
            Tap(task.triggerEle, 1);
            Tap(task.ATelements[request], 1);
        }
        Tap(task.triggerEle, 1);
        // Element 3 is not among the three requests. Tapped in place of the third one, it fails
        // the task.
        Tap(task.ATelements[3], 1);
        Failed(task);
        NoErrors();
    }

    /// <summary>Tasks that show a person for each item found.</summary>
    [Theory, InlineData("AT_IssueTask_DFMZ_SH")]
    public void ATaskWhoseItemsAreFoundIsCompletedAndItsSouvenirTaken(string name) => ItemsFoundToSouvenir(SH, name);

    /// <summary>The bubbles' states as the pop-up's random draw would leave them.</summary>
    static void SetBubbles(TC_Game3_SHYD_SH panel, params int[] states)
    {
        // Sets i only on the first states.Length bubbles; the rest keep their values. It must run
        // before the trigger opens the pop-up, so the taps needed are known.
        for (int k = 0; k < states.Length; k++) panel.aT_TaskItem_PaoPao_SH[k].i = states[k];
    }

    /// <summary>Taps each bubble of the SHYD pop-up until it bursts (level 5), as many as the six taps allow.</summary>
    static void BurstAll(TC_Game3_SHYD_SH panel)
    {
        // A bubble is tapped while its i is nonzero and taps remain in count. By the callers'
        // numbers, a bubble at i needs 5 − i taps, so 4, 2, 3, 0 needs 1 + 3 + 2 = 6 taps, and 1,
        // 1, 2, 4 needs 4 + 4 + 3 + 1 = 12 taps. When count reaches 0, the remaining bubbles are
        // left as they are.
        foreach (AT_TaskItem_PaoPao_SH bubble in panel.aT_TaskItem_PaoPao_SH)
            while (bubble.i != 0 && panel.count > 0) Tap(bubble.thisElem, 0.2f);
    }

    [Fact]
    public void TheBubblesAreBurstWithinSixTapsOrTheTapsRunOut()
    {
        EnterCity(SH);
        AT_IssueTask_SHYD_SH task = Get<AT_IssueTask_SHYD_SH>();
        TC_Game3_SHYD_SH panel = Get<TC_Game3_SHYD_SH>();
        SetBubbles(panel, 4, 2, 3, 0);  // six taps burst them all
        Tap(task.triggerEle, 4);
        Assert.True(panel.main.activeInHierarchy);
        BurstAll(panel);
        // All six taps are spent, so the counter reads 0.
        Assert.Equal("0", panel.countText.text);
        StandIn.Run(5);  // the last water reaches the wall, the win is judged
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, SH, 1, task.finishElement);

        EnterCity(SH, s => s.LevelDataAsset.GetLevelDataForID(SH).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_IssueTask_SHYD_SH>();
        panel = Get<TC_Game3_SHYD_SH>();
        SetBubbles(panel, 1, 1, 2, 4);  // twelve taps needed
        Tap(task.triggerEle, 4);
        BurstAll(panel);
        // With only six taps against twelve needed, bubbles remain unburst. After 2.5 s the fail
        // pop-up is up.
        StandIn.Run(2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Close", 1.5f);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheBubblesAreSkippedByAWatchedAdAndTheirWaterWins()
    {
        EnterCity(SH);
        AT_IssueTask_SHYD_SH task = Get<AT_IssueTask_SHYD_SH>();
        TC_Game3_SHYD_SH panel = Get<TC_Game3_SHYD_SH>();
        SetBubbles(panel, 1, 1, 2, 4);
        Tap(task.triggerEle, 4);
        // The skip button and its 6 s wait replace all the tapping, and the pop-up closes as a
        // win.
        Click("TC_Game3_SHYD_SH/main/btn_Skip", 6);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ThePhoneIsDialledByAWatchedAd()
    {
        EnterCity(SH);
        AT_IssueTask_SHRX_SH task = Get<AT_IssueTask_SHRX_SH>();
        TC_Game1_SHRX_SH phone = Get<TC_Game1_SHRX_SH>();
        Tap(task.triggerEle, 4);
        // Skipping fills in the full number 12345678, closes the pop-up and hides skipBtn.
        Click("TC_Game1_SHRX_SH/main/btn_Skip", 1);
        Assert.Equal("12345678", phone.txt.text);
        Assert.False(phone.main.activeInHierarchy);
        Assert.False(phone.skipBtn.gameObject.activeSelf);
        CollectSouvenir(task, SH, 1, task.finishElement);
        NoErrors();
    }
}
