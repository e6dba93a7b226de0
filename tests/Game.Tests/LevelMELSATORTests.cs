using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>MELSATOR (city 16): its achievement tasks and mini-game pop-ups, each from its task in the level.</summary>
public class LevelMELSATORTests : LevelPlayTest
{
    const int City = 16;
    [Fact]
    public void HT_EachWallPatternTurnedToItsFirstPictureCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_HT_MELSATOR>();
        TC_Game3_HeTu_MELSATOR tc = task.tc_comp;
        Take(task, 1.5f);
        Tap(task.HT_Entry);
        Assert.True(tc.main.activeInHierarchy);
        // Guards against an empty picture: with no cells in blocks_list[0] or [3], the later
        // all-cells check would pass too easily.
        Assert.NotEqual(tc.blocks_list[0].Count + tc.blocks_list[3].Count, 0);
        for (int i = 0; i < 4; i++)
        {
            Image pattern = tc.wall_patterns.GetChild(i).GetComponent<Image>();
            // A pattern cycles through three sprites; it is pressed at most three times, stopping
            // once it shows sprites[i * 3], its first state (sprites[6] for i = 2).
            for (int n = 0; n < 3 && pattern.sprite != tc.sprites[i * 3]; n++) Press(pattern.GetComponent<Button>(), 0.05f);
        }
        // the solved picture: the cells of each pattern's first state are lit, the others dark
        var lit = Enumerable.Range(0, 4).SelectMany(i => tc.blocks_list[i * 3]).ToHashSet();
        // Each of the 81 content cells must be active exactly when its index is in blocks_list[0],
        // [3], [6] or [9].
        Assert.All(Enumerable.Range(0, 81), k => Assert.Equal(lit.Contains(k), tc.content.GetChild(k).gameObject.activeSelf));
        StandIn.Run(4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    /// <summary>Opens a task's pop-up the way the task offers it: its entry, or the character again.</summary>
    static BaseGamePanel Open(string taskName)
    {
        // Tasks are matched by runtime type name; First throws if the level has none of that type.
        var task = (AT_IssueTask)Object.FindObjectsOfType<AT_IssueTask>().First(t => t.GetType().Name == taskName);
        Take(task, 5.5f);
        switch (task)
        {
            case AT_Issue_QL_MELSATOR ql: Tap(ql.entry_btn); return ql.tc_comp;
            case AT_Issue_HT_MELSATOR ht: Tap(ht.HT_Entry); return ht.tc_comp;
            case AT_Issue_LJ_MELSATOR lj: Tap(lj.triggerEle.ElementContent); return lj.tc_comp;
            // PHTMX needs no second tap: taking the task brings its pop-up, found by type.
            case AT_Issue_PHTMX_MELSATOR: return Get<TC_Game1_HESHEN_MELSATOR>();
            // The remaining case (ZQ) opens its pop-up by tapping the character again.
            default: Tap(task.triggerEle.ElementContent); return Get<TC_Game2_ZhanQi_MELSATOR>();
        }
    }

    [Theory]
    [InlineData("AT_Issue_QL_MELSATOR")]
    [InlineData("AT_Issue_ZQ_MELSATOR")]
    [InlineData("AT_Issue_HT_MELSATOR")]
    [InlineData("AT_Issue_LJ_MELSATOR")]
    [InlineData("AT_Issue_PHTMX_MELSATOR")]
    public void APopUpSkippedByAWatchedAdCompletesItsTask(string taskName)
    {
        EnterCity(City);
        BaseGamePanel tc = Open(taskName);
        Assert.True(tc.main.activeInHierarchy);
        // With the ad closed early, the skip must not bring up the success pop-up.
        AdSdk.AdNetwork.CloseEarly = true;
        Click(tc.name + "/main/btn_Skip", 1);
        Assert.Null(StandIn.Find("ChallangeSucTC(Clone)/mainObj"));
        AdSdk.AdNetwork.CloseEarly = false;
        Click(tc.name + "/main/btn_Skip", 4);
        // The task is looked up again by type name because Open returns only its pop-up.
        CollectSouvenir(Object.FindObjectsOfType<AT_IssueTask>().First(t => t.GetType().Name == taskName), City);
        NoErrors();
    }

    [Fact]
    public void LJ_AColourStartedAgainFromItsOtherEndKeepsTheFirstEndShown()
    {
        EnterCity(City);
        var tc = (TC_Game4_LongJiao_MELSATOR)Open("AT_Issue_LJ_MELSATOR");
        Image first = tc.btn_parent.GetChild(0).GetComponent<Image>();
        // After presses on child 0 and then child 27, child 0 must stay fully opaque and show the
        // first of its own btn_sps.
        Press(tc.btn_parent.GetChild(0));
        Press(tc.btn_parent.GetChild(27));
        Assert.Equal(1f, first.color.a);
        Assert.Equal(tc.btn_parent.GetChild(0).GetComponent<Game4_Item_MELSATOR>().btn_sps[0], first.sprite);
        NoErrors();
    }

    /// <summary>Tasks played by taking them and finding their things one after another (what each does per find aside).</summary>
    [Theory]
    [InlineData("AT_Issue_CLXP_MELSATOR")]
    public void ATaskTakenAndItsThingsFoundIsCompletedAndItsSouvenirCollected(string taskName) => FindAllToSouvenir(City, taskName, 1.5f, 1.2f, doneWindowAfter: null);

    [Fact]
    public void BS_ThingsDropIntoTheStoneAndTheFirstSlidesOutToCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_BS_MELSATOR>();
        Take(task, 1.5f);
        float mask = task.mask.localPosition.y;
        Tap(task.items[1].ElementContent, 0.1f);
        Assert.Equal(new Vector3(3.16f, 4.16f, 0), task.items[1].transform.localPosition);
        // Tapping item 1 raises the mask by 0.07, compared to three decimal places.
        Assert.Equal(mask + 0.07f, task.mask.localPosition.y, 3);
        Tap(task.items[0].ElementContent, 1);
        Assert.False(task.items[0].gameObject.activeSelf);
        Assert.True(task.glassJars[1].gameObject.activeSelf);
        StandIn.Run(3);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void RZZS_TheFiveInTheWrongOrderFailToRetryAndByHeightCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_RZZS_MELSATOR>();
        Take(task, 2.5f);
        // Each placement taps the slot, then the option child with that index.
        void Place(params int[] order)
        {
            foreach (int i in order)
            {
                Tap(task.locationP, 0.6f);
                Tap(task.option_obj.GetChild(i), 0.3f);
            }
        }
        // Placing in index order is wrong: element 4 still lands at poss[4], and after 2.1 s the
        // fail pop-up comes up; retry by ad brings the options back.
        Place(0, 1, 2, 3, 4);
        Assert.Equal(task.poss[4], task.ATelements[4].transform.localPosition);
        StandIn.Run(2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        Click("GameAgainTC(Clone)/main/obj_Ad", 1);
        Assert.True(task.option_obj.GetChild(0).gameObject.activeSelf);
        // Placing in right_poss order completes the task, hiding the slot.
        Place(task.right_poss);
        Assert.False(task.locationP.gameObject.activeSelf);
        StandIn.Run(4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    /// <summary>Each piece type and the two it beats.</summary>
    static readonly int[][] Beats = { new[] { 1, 2 }, new[] { 2, 4 }, new[] { 3, 4 }, new[] { 0, 1 }, new[] { 3, 0 } };

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ZQ_ThreeRoundsWonMoreThanLostCompleteTheTaskFewerFailToGiveUp(bool wins)
    {
        EnterCity(City);
        var task = Get<AT_Issue_ZQ_MELSATOR>();
        var tc = Get<TC_Game2_ZhanQi_MELSATOR>();
        Take(task, 5.5f);
        // Reseeding fixes each side's draws, so the chosen pieces give the same rounds every run.
        Random.InitState(0); // the pieces each side draws
        Tap(task.triggerEle.ElementContent);
        Assert.True(tc.main.activeInHierarchy);
        for (int round = 0; round < 3; round++)
        {
            // Their piece in play is the active one at (5, 10); FindIndex gives -1 if none is.
            int theirs = tc.ranks_B.FindIndex(b => b.gameObject.activeSelf && b.localPosition == new Vector3(5, 10));
            var mine = Enumerable.Range(0, 5).Where(i => tc.ranks_A[i].gameObject.activeSelf).ToList();
            // the piece that beats theirs, else one of the same type; playing badly, the reverse
            int pick = mine.OrderBy(i => (Beats[i].Contains(theirs) ? 0 : i == theirs ? 1 : 2) * (wins ? 1 : -1)).First();
            Press(tc.ranks_A[pick], 0.05f);
            Press(tc.A_button, 1.2f);
        }
        if (wins)
        {
            StandIn.Run(3);
            CollectSouvenir(task, City);
        }
        else
        {
            StandIn.Run(2.1f);
            Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
            Click("GameAgainTC(Clone)/main/obj_Close", 1);
            // Giving up closes the pop-up and shows the character's WMark again.
            Assert.False(tc.main.activeInHierarchy);
            Assert.True(task.triggerEle.WMark.activeInHierarchy);
        }
        NoErrors();
    }

    [Fact]
    public void QL_EachNoteSungByTheSingerOfItsColourWinsTheSongAndCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_QL_MELSATOR>();
        TC_Game0_QuLuo_MELSATOR tc = task.tc_comp;
        Take(task, 1.5f);
        Tap(task.entry_btn);
        Assert.True(tc.main.activeInHierarchy);
        for (int note = 0; note < 25; note++)
        {
            // Waits up to 200 × 0.05 s = 10 s per note for the mussel button to come back.
            for (int f = 0; f < 200 && !tc.mussel_btn.gameObject.activeSelf; f++) StandIn.Run(0.05f);
            // the mussel sings the red notes, the crocodile the green ones
            bool red = tc.song_parent.GetChild(note).GetComponent<Image>().color.g < 0.5f;
            Press(red ? tc.mussel_btn : tc.crocodile_btn, 0.05f);
        }
        // All 25 notes right means no fail pop-up.
        Assert.Null(StandIn.Find("ChallangeFailTC(Clone)/mainObj"));
        StandIn.Run(8);
        Assert.False(tc.crocodile_btn.gameObject.activeSelf);
        CollectSouvenir(task, City);
        NoErrors();
    }
}
