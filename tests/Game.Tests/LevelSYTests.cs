/*
 * Plays city SY's achievement tasks and mini-game panels from a fresh entry and checks whether
 * each ends in a collected souvenir or in failure with nothing in the tray. Each test enters
 * through the base class's EnterCity, sometimes with a save edit such as Souvenir12, gets the task
 * and panel components with Get, and drives them with Tap, Click and StandIn.Run. Finish elements
 * go to CollectSouvenir. Random outcomes are fixed with Random.InitState just before the draw a
 * test depends on. Tests that replay a task enter the city again, and some first clear the
 * souvenir flag so the task is offered again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>SY's own achievement tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelSYTests : LevelPlayTest
{
    /// <summary>
    /// Index of the city used for EnterCity and for its level data throughout.
    /// </summary>
    const int SY = 1;

    /// <summary>SY's tasks 4 and 14 are out only once souvenir 12 is got.</summary>
    static void Souvenir12(LocalSaveStruct save) => save.LevelDataAsset.GetLevelDataForID(SY).SouvenirIsGet[12] = true;

    [Fact]
    public void MoundsAreDugUpToTheLimitAndTheBoneFoundUnderOneIsTaken()
    {
        EnterCity(SY);
        AT_Task_11BangZiGu_SY task = Get<AT_Task_11BangZiGu_SY>();
        Tap(task.triggerEle, 3);
        // The seed is set after the trigger, so it fixes the mound draws; with seed 1, four taps
        // dig only three mounds, the fourth stays capped and the bone shows.
        Random.InitState(1);
        for (int i = 0; i < 4; i++) Tap(task.tudui[i].transform.Find("顶"), 0.2f);
        // Exactly three lids are off, so digging stops at three even though four mounds were
        // tapped.
        Assert.Equal(3, task.tudui.Count(t => !t.transform.Find("顶").gameObject.activeSelf));
        Assert.True(task.tudui[3].transform.Find("顶").gameObject.activeSelf);
        Assert.True(task.gutouItem.gameObject.activeInHierarchy);
        Tap(task.gutouItem, 3);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheLastMoundThatMayBeDugHoldsTheBoneWhenNoEarlierDrawGaveIt()
    {
        EnterCity(SY);
        AT_Task_11BangZiGu_SY task = Get<AT_Task_11BangZiGu_SY>();
        Tap(task.triggerEle, 3);
        // Takes the first seed in 0..99 for which three System.Random Next(0, 3) draws all differ
        // from 1, and passes it to Unity's Random; the bone must still show after three digs.
        Random.InitState(Enumerable.Range(0, 100).First(s => { var r = new System.Random(s); return r.Next(0, 3) != 1 && r.Next(0, 3) != 1 && r.Next(0, 3) != 1; }));
        for (int i = 0; i < 3; i++) Tap(task.tudui[i].transform.Find("顶"), 0.2f);
        Assert.True(task.gutouItem.gameObject.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void TheBirdsFlightEndsWithTheLevel()
    {
        EnterCity(SY);
        StandIn.Run(3);
        // The scene at key -1 of LevelNameDic replaces the level while the task runs, and 30 s
        // more run before NoErrors is checked.
        SceneManager.LoadScene(LevelNameDic.LevleNameDictionary[-1]);
        StandIn.Run(30);
        NoErrors();
    }

    [Fact]
    public void ThePillarRunIsLostWhenStandingStillThenGivenUpOrSkippedByAd()
    {
        EnterCity(SY, Souvenir12);
        AT_Task_4_LJ_Sy task = Get<AT_Task_4_LJ_Sy>();
        TC_Game_4LJ_SY run = Get<TC_Game_4LJ_SY>();
        Tap(task.triggerEle, 1);
        Assert.True(run.main.activeInHierarchy);
        // Standing still for 8 s loses the run; closing the fail popup and then declining the
        // retry closes the panel and leaves no task model in the tray.
        StandIn.Run(8);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Close", 1.5f);
        Assert.False(run.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        EnterCity(SY, Souvenir12);
        task = Get<AT_Task_4_LJ_Sy>();
        run = Get<TC_Game_4LJ_SY>();
        // The 5 s wait after the trigger leaves time for the skip button to be offered, and the
        // skip completes the task.
        Tap(task.triggerEle, 5);
        Click("TC_Game_4LJ_SY/main/btn_Skip", 4);
        Assert.False(run.main.activeInHierarchy);
        CollectSouvenir(task, SY, 1, task.finishElement);

        // after a retry the skip is offered again only once the countdown is over
        int got = task.achievementID;
        // got captures the achievement ID so the save edit can clear that souvenir and the task
        // can be played again.
        EnterCity(SY, s => { Souvenir12(s); s.LevelDataAsset.GetLevelDataForID(SY).SouvenirIsGet[got] = false; });
        task = Get<AT_Task_4_LJ_Sy>();
        run = Get<TC_Game_4LJ_SY>();
        Tap(task.triggerEle, 1);
        StandIn.Run(8);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Ad", 1);
        // Right after a retry bought by ad, the skip button is hidden; after 4 s more it can be
        // clicked again.
        Assert.False(run.skipButton.gameObject.activeSelf);
        StandIn.Run(4);
        Click("TC_Game_4LJ_SY/main/btn_Skip", 4);
        Assert.False(run.main.activeInHierarchy);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    /// <summary>
    /// Clicks the stick's btn_Click child, asserts the click was taken, and does not wait.
    /// </summary>
    static void Light(TC_Game_1HHLFZ_Xiang_SY stick) => Assert.True(StandIn.Click(stick.transform.Find("btn_Click").gameObject));

    [Fact]
    public void IncenseLitTogetherBurnsOutTogetherAndTheTaskCompletes()
    {
        EnterCity(SY);
        AT_Task_1_HHLFZ_SY task = Get<AT_Task_1_HHLFZ_SY>();
        TC_Game_1HHLFZ_SY panel = Get<TC_Game_1HHLFZ_SY>();
        Tap(task.triggerEle, 3);
        Tap(task.elementGame, 1);
        Assert.True(panel.main.activeInHierarchy);
        // All sticks are lit in the same frame; after 2 s the close click leaves the panel open,
        // and only a second click after the souvenir is collected closes it.
        foreach (TC_Game_1HHLFZ_Xiang_SY stick in task.xiang) Light(stick);
        StandIn.Run(2);
        Click("TC_Game_1HHLFZ_SY/main/btn_Close");
        Assert.True(panel.main.activeInHierarchy);
        CollectSouvenir(task, SY, 1, task.finishElement);
        Click("TC_Game_1HHLFZ_SY/main/btn_Close");
        Assert.False(panel.main.activeInHierarchy);

        EnterCity(SY, s => s.LevelDataAsset.GetLevelDataForID(SY).SouvenirIsGet[task.achievementID] = false);
        task = Get<AT_Task_1_HHLFZ_SY>();
        Tap(task.triggerEle, 3);
        Tap(task.elementGame, 1);
        Light(task.xiang[0]);
        // The first stick is lit 2.5 s before the others, so they do not burn out together, and
        // neither a success notice nor a task model follows.
        StandIn.Run(2.5f);
        foreach (TC_Game_1HHLFZ_Xiang_SY stick in task.xiang.Skip(1)) Light(stick);
        StandIn.Run(2);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheDiscPuzzleIsOpenedFromTheBoltAndSkippedByAdWhichSendsTheBoat()
    {
        EnterCity(SY, Souvenir12);
        AT_Task_14Bolt_SY task = Get<AT_Task_14Bolt_SY>();
        TC_Game_14PLP_SY puzzle = Get<TC_Game_14PLP_SY>();
        Tap(task.elemtGame, 1);
        Assert.True(puzzle.main.activeInHierarchy);
        // The first four discs start with four different numbers.
        Assert.Equal(4, puzzle.yuanhuan.Take(4).Select(d => d.num).Distinct().Count());
        Click("TC_Game_14PLP_SY/main/btn_Adv", 4);
        Assert.False(puzzle.main.activeInHierarchy);
        // After the ad the first four discs hold 1 to 4 and the remaining three hold -1.
        Assert.Equal(new[] { 1, 2, 3, 4, -1, -1, -1 }, puzzle.yuanhuan.Select(d => d.num));
        StandIn.Run(5);
        // After 5 s the boat sits at the target position, and tapping the finish element marks the
        // souvenir as got.
        Assert.Equal(task.trans_TargetPos.position, task.obj_Chaun.transform.position);
        Tap(task.finishElement, 1);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(SY).SouvenirIsGet[task.achievementID]);
        NoErrors();
    }

    /// <summary>The shovel (one item completes the task at once) and the bird task (a task without a character: its success notice closes).</summary>
    [Theory, InlineData("AT_Task_8Castle_SY"), InlineData("AT_Task_7DPL_SY")]
    public void ATaskWhoseItemsAreFoundIsCompletedAndItsSouvenirTaken(string name) => ItemsFoundToSouvenir(SY, name);

    [Fact]
    public void TheSleeperIsTalkedToUntilSheWakesAndGivesTheNecklace()
    {
        EnterCity(SY);
        AT_Task_2_ZZXL_SY task = Get<AT_Task_2_ZZXL_SY>();
        Tap(task.triggerEle, 3);
        // Twelve taps follow the trigger, and no success notice shows before any of them; the
        // sleeping sprite is checked after the second and the normal one after the tenth.
        for (int tap = 1; tap <= 12; tap++)
        {
            Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
            Tap(task.triggerEle, 3);
            if (tap == 2) Assert.Equal(task.sprite_Sleep, task.sp_Nvren.sprite);
            if (tap == 10) Assert.Equal(task.sprite_Normal, task.sp_Nvren.sprite);
        }
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheTwoVoicesSpeakInTurnToTheLastLine()
    {
        EnterCity(SY);
        AT_Task_3_HDSC_SY task = Get<AT_Task_3_HDSC_SY>();
        Tap(task.triggerEle, 3);
        Tap(task.triggerEle, 3);
        Tap(task.triggerEle, 3);
        // Three taps after the trigger bring no success; the fourth ends the exchange.
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.triggerEle, 3);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheBoatPickedWinsTheRaceOrLosesIt()
    {
        EnterCity(SY);
        AT_Task_0_SJJB_SY task = Get<AT_Task_0_SJJB_SY>();
        Tap(task.triggerEle, 3);
        // Seed 3 makes the picked boat lose, so the dragon is hidden and neither a success notice
        // nor a tray model appears; seed 2 on the second entry makes it win.
        Random.InitState(3);
        Tap(task.ATelements[0], 12);
        Assert.False(task.obj_Dragon.activeSelf);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        EnterCity(SY);
        task = Get<AT_Task_0_SJJB_SY>();
        Tap(task.triggerEle, 3);
        Random.InitState(2);
        Tap(task.ATelements[0], 12);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheTwoWalkTowardsEachOtherStepByStepAndMeet()
    {
        EnterCity(SY);
        AT_Task_16Tigger_SY task = Get<AT_Task_16Tigger_SY>();
        Tap(task.triggerEle, 3);
        Vector3 start = task.ATelements[0].transform.position;
        // The steps alternate between elements 0, 1 and 0; element 0 has moved, but the two only
        // meet on a fourth step, on element 1.
        for (int step = 0; step < 3; step++) Tap(task.ATelements[step % 2], 0.5f);
        Assert.NotEqual(start, task.ATelements[0].transform.position);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.ATelements[1], 3);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void BalloonsPoppedInOrderCompleteTheTaskAndOneOutOfOrderFailsIt()
    {
        EnterCity(SY);
        AT_Task_13YuJingPing_SY task = Get<AT_Task_13YuJingPing_SY>();
        Tap(task.triggerEle, 3);
        // Popping balloon 2 right after balloon 0 is out of order and fails the task, leaving no
        // tray model.
        Tap(task.ATelements[0], 0.3f);
        Tap(task.ATelements[2], 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        EnterCity(SY);
        task = Get<AT_Task_13YuJingPing_SY>();
        Tap(task.triggerEle, 3);
        // Popped in order 0 to 5, the balloons bring no success notice before the last one, and
        // completion follows after 2 s more.
        for (int balloon = 0; balloon < 6; balloon++)
        {
            Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
            Tap(task.ATelements[balloon], 0.3f);
        }
        StandIn.Run(2);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheBirdBringsThePrizeOrADecoyAndThePrizeIsTakenWhileItSits()
    {
        EnterCity(SY);
        AT_Task_7DPL_SY task = Get<AT_Task_7DPL_SY>();
        ElementContent prize = task.finishElement.ElementContent;
        // Polls every 0.5 s for at most 100 s until the prize is active and its collider enabled;
        // while the prize is hidden, one of the first two obj_item entries must be active.
        for (int i = 0; i < 200 && !(task.finishElement.gameObject.activeSelf && prize.Box2D.enabled); i++)
        {
            StandIn.Run(0.5f);
            if (!task.finishElement.gameObject.activeSelf) Assert.Contains(task.obj_item.Take(2), item => item.activeSelf);
        }
        Assert.True(task.finishElement.gameObject.activeSelf && prize.Box2D.enabled);
        Tap(task.finishElement, 1);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(SY).SouvenirIsGet[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void ThePillarRunIsWonByJumpingAsideAsThePillarsCloseAndBackAsTheyOpen()
    {
        EnterCity(SY, Souvenir12);
        AT_Task_4_LJ_Sy task = Get<AT_Task_4_LJ_Sy>();
        TC_Game_4LJ_SY run = Get<TC_Game_4LJ_SY>();
        TC_Game_4LJ_ZhuGanAni_SY pillars = run.zhugan;
        Tap(task.triggerEle, 1);
        // The pillars' starting x positions are the reference for telling, on each frame, which
        // way each pillar moves.
        float left = pillars.trans_LeftZhuGan.anchoredPosition.x, right = pillars.trans_RightZhuGan.anchoredPosition.x;
        for (int frame = 0; frame < 30 * 60 && !pillars.isGameEnd; frame++)
        {
            StandIn.Run(1 / 30f);
            float l = pillars.trans_LeftZhuGan.anchoredPosition.x, r = pillars.trans_RightZhuGan.anchoredPosition.x;
            // Frames where neither pillar moved leave the player where it is.
            if (l == left && r == right) continue;
            bool leftIn = l > left, rightIn = r < right;
            left = l;
            right = r;
            // closing pillars check the middle, the left one opening checks the left, the right one opening the right
            int lane = leftIn ? (rightIn ? (pillars.player.GetPlayerState() == 1 ? 1 : -1) : -1) : (rightIn ? 1 : 0);
            int now = pillars.player.GetPlayerState();
            // One press per frame with movement moves the player one step toward lane, so a
            // two-step move needs a later frame with movement.
            if (lane < now) StandIn.Click(Find("TC_Game_4LJ_SY/main/btn_Left"));
            else if (lane > now) StandIn.Click(Find("TC_Game_4LJ_SY/main/btn_Right"));
        }
        // The loop ends at isGameEnd or after 30 s of frames, and the game must have ended.
        Assert.True(pillars.isGameEnd);
        StandIn.Run(4);
        Assert.False(run.main.activeInHierarchy);
        CollectSouvenir(task, SY, 1, task.finishElement);
        NoErrors();
    }
}
