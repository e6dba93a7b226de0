/*
 * Plays the city-11 tasks and their panels. The Open helpers each enter the city, start the task,
 * open its panel and check that it is shown; for the ice cream they also seed Unity's Random.
 * Paint and Cut turn index lists into presses. The ice cream tests run frame by frame with
 * StandIn.Tick: Lowest finds the lowest falling food per column and MoveCone steers under a chosen
 * column. Failing a panel goes through CloseFailThen or the GameAgainTC buttons, and success is
 * checked through finishElement and the souvenir flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>HZ's own tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelHZTests : LevelPlayTest
{
    const int City = 11;

    (AT_IssueTask_LP_HZ, TC_Game3_LP_HZ) OpenLP()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LP_HZ>();
        var panel = Get<TC_Game3_LP_HZ>();
        // Trigger first, then elementContent opens the panel; pressing chufaImg after that begins
        // the game.
        Tap(task.triggerEle, 3);
        Tap(task.elementContent, 1);
        Assert.True(panel.main.activeInHierarchy);
        Press(panel.chufaImg, 1);
        return (task, panel);
    }

    /// <summary>Picks a colour, then paints from the first tile.</summary>
    static void Paint(TC_Game3_LP_HZ panel, params int[] colours)
    {
        foreach (int colour in colours)
        {
            // Each stroke picks the colour button and then presses images[0], with no wait.
            Press(panel.colorButtonImgs[colour], 0);
            Press(panel.images[0], 0);
        }
        StandIn.Run(0.5f);
    }

    [Fact]
    public void TheBoardPaintedOneColourInThreeStrokesCompletesThePaintingTask()
    {
        var (task, panel) = OpenLP();
        // Strokes 1, 2 and 3 must leave every part yellow, and the panel closes once 3.5 s have
        // passed.
        Paint(panel, 1, 2, 3);
        Assert.All(panel.tC_PartsColorServices_LP_HZs, p => Assert.Equal(ColorType.yellow, p.colorType));
        StandIn.Run(3.5f);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void FiveStrokesWithoutOneColourFailThePaintingRetriedThenGivenUp()
    {
        var (task, panel) = OpenLP();
        // After five strokes every hulu is hidden, and the game fails once 2 s have passed.
        Paint(panel, 1, 2, 1, 2, 1);
        Assert.All(panel.hulu, h => Assert.False(h.activeSelf));
        StandIn.Run(2);
        CloseFailThen(retry: true);
        Assert.All(panel.hulu, h => Assert.True(h.activeSelf));
        // The ad retry shows all hulu again and sets the first part back to white.
        Assert.Equal(ColorType.white, panel.tC_PartsColorServices_LP_HZs[0].colorType);

        Paint(panel, 1, 2, 1, 2, 1);
        StandIn.Run(2);
        CloseFailThen(retry: false);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void ThePaintingIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenLP();
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    (AT_IssueTask_FBTK_HZ, TC_Game0_FNTK_HZ) OpenFNTK()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_FBTK_HZ>();
        var panel = Get<TC_Game0_FNTK_HZ>();
        Tap(task.triggerEle, 3);
        Tap(task.elementContent, 1);
        Assert.True(panel.main.activeInHierarchy);
        // StandIn.Click returns false on a line while coverBox is still unpressed.
        Assert.False(StandIn.Click(panel.lineImgs[0].gameObject));  // no cut before the box is lifted
        Press(panel.coverBox, 1);
        return (task, panel);
    }

    static void Cut(TC_Game0_FNTK_HZ panel, params int[] lines)
    {
        // Waits 0.7 s after each cut.
        foreach (int line in lines) Press(panel.lineImgs[line], 0.7f);
    }

    [Fact]
    public void TheLinesCutInTheirOrderCompleteTheCuttingTask()
    {
        var (task, panel) = OpenFNTK();
        // The full order of the eight cuts; afterwards every line sprite name must start with
        // "breakLineSprites".
        Cut(panel, 0, 5, 6, 1, 3, 7, 2, 4);
        Assert.All(panel.lineImgs, l => Assert.StartsWith("breakLineSprites", l.sprite.name));
        StandIn.Run(3.5f);
        Assert.False(panel.main.activeInHierarchy);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ALineCutOutOfOrderFailsTheCuttingRetriedThenGivenUp()
    {
        var (task, panel) = OpenFNTK();
        // Cutting 1 right after 0 is out of order and fails.
        Cut(panel, 0, 1);
        StandIn.Run(2);
        CloseFailThen(retry: true);
        // The retry must empty alreadyClick and make every line clickable again.
        Assert.Empty(panel.alreadyClick);
        Assert.All(panel.lineImgs, l => Assert.True(l.raycastTarget));
        // After the reset, 5 alone is out of order and fails; that failure is given up.
        Cut(panel, 5);
        StandIn.Run(2);
        CloseFailThen(retry: false);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void TheCuttingIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenFNTK();
        SkipByAd(panel);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AFoundItemPlaysTheLockHintAndTheLockOpenedOnItsCodeCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_DJJ_HZ>();
        var panel = Get<TC_Game1_DJJ_HZ>();
        // elementContent stays hidden until the task is taken and an item is found.
        Assert.False(task.elementContent.gameObject.activeSelf);
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 3);
        Assert.Equal("1/3", SlotCount);
        // Finding the first item must put "文本1806" on screen, and elementContent then opens the
        // lock.
        Assert.Contains("文本1806", StandIn.Screen());
        Tap(task.elementContent, 1);
        Assert.True(panel.main.activeInHierarchy);
        int[] code = { 1, 3, 1, 2, 1 };
        // Each digit is the number of presses on that dial; afterwards nums[13] must be active.
        for (int dial = 0; dial < 5; dial++)
            for (int k = 0; k < code[dial]; k++) Press(panel.di_Img[dial], 0);
        Assert.True(panel.nums[13].activeSelf);
        StandIn.Run(4);
        Assert.False(panel.main.activeInHierarchy);
        Assert.False(task.elementContent.gameObject.activeSelf);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    (AT_TaskBase_BQLJS_HZ, TC_Game2_BQLJS_HZ) OpenBQLJS()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_BQLJS_HZ>();
        var panel = Get<TC_Game2_BQLJS_HZ>();
        Tap(task.elementContent, 6);
        Assert.True(panel.main.activeInHierarchy);
        Assert.True(panel.isStartGame);
        // Seeds Unity's Random with 1 after the game starts, so that draws from it follow the same
        // sequence on each run.
        Random.InitState(1);
        return (task, panel);
    }

    /// <summary>Moves the cone under the given column.</summary>
    static void MoveCone(TC_Game2_BQLJS_HZ panel, int column)
    {
        // Clicks left or right until currentIndex equals column. When currentIndex is negative,
        // the first click is left for columns 0 and 1 and right otherwise. For example, from 3 to
        // 1 it clicks left twice. The loop never ends if the index never reaches the column.
        while (panel.currentIndex != column)
            Click(panel.currentIndex < 0 ? (column < 2 ? "btn_Left" : "btn_Right") : panel.currentIndex > column ? "btn_Left" : "btn_Right", 0);
    }

    /// <summary>The lowest falling food of each column (null where none falls).</summary>
    static TC_Drop_BQLJS_HZ[] Lowest(TC_Game2_BQLJS_HZ panel) => panel.tC_DropMgr_BQLJS_HZs
        .Select(m => m.GetComponentsInChildren<TC_Drop_BQLJS_HZ>().Where(d => d.isOnlyOne && d.transform.localPosition.y < 0)
            .OrderBy(d => d.transform.localPosition.y).FirstOrDefault()).ToArray();

    [Fact]
    public void TheFoodsCaughtInTheirOrderMakeTheIceCreamAndShowItsReward()
    {
        var (task, panel) = OpenBQLJS();
        // Runs at most 3000 ticks of 1/30 s, which is 100 s of game time, or stops earlier once
        // progressIndex reaches 6.
        for (int frame = 0; frame < 3000 && panel.progressIndex < 6; frame++)
        {
            int p = panel.progressIndex;
            // Step p < 4 needs food type p, and step 4 accepts any type ≥ 4. Later steps need 9 -
            // fourthlyIndex; for example, fourthlyIndex 3 needs type 6.
            bool Needed(TC_Drop_BQLJS_HZ d) => d != null && (p < 4 ? d.foodType == p : p == 4 ? d.foodType >= 4 : d.foodType == 9 - panel.fourthlyIndex);
            // Lowest only counts children with isOnlyOne below local y 0 and takes the one with
            // the most negative y.
            TC_Drop_BQLJS_HZ[] lowest = Lowest(panel);
            // Among columns whose lowest food is needed, this picks the one whose food is furthest
            // down, or -1 if there is none.
            int target = Enumerable.Range(0, 4).Where(i => Needed(lowest[i])).OrderBy(i => lowest[i].transform.localPosition.y).DefaultIfEmpty(-1).First();
            // With nothing needed, null columns sort first (key 0), ties keep index order, and
            // otherwise the column whose lowest food is highest is chosen.
            if (target < 0) target = Enumerable.Range(0, 4).OrderBy(i => lowest[i] == null ? 0 : -lowest[i].transform.localPosition.y).First();
            MoveCone(panel, target);
            StandIn.Tick(1 / 30f);
        }
        Assert.All(panel.yuancailiao_Tiantong, layer => Assert.True(layer.activeSelf));
        StandIn.Run(4.5f);
        Assert.False(panel.main.activeInHierarchy);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void AWrongFoodCaughtFailsTheIceCreamRetriedThenGivenUp()
    {
        var (task, panel) = OpenBQLJS();
        for (int round = 0; round < 2; round++)
        {
            TC_Drop_BQLJS_HZ wrong = null;
            // Watches for up to 300 ticks, 10 s, for a lowest food whose type isn't 0. If none
            // appears, wrong stays null and the next line throws.
            for (int frame = 0; frame < 300 && wrong == null; frame++)
            {
                wrong = Lowest(panel).FirstOrDefault(d => d != null && d.foodType != 0);
                StandIn.Tick(1 / 30f);
            }
            // The cone goes under the column that holds the wrong food, found through its drop
            // manager's posIndex.
            MoveCone(panel, wrong.transform.parent.GetComponent<TC_DropMgr_BQLJS_HZ>().posIndex);
            StandIn.Run(4.5f);
            Assert.False(panel.isStartGame);
            Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
            // The first round retries through obj_Ad and the second gives up through obj_Close,
            // after which the panel and elementContent must be hidden.
            Click(round == 0 ? "GameAgainTC(Clone)/main/obj_Ad" : "GameAgainTC(Clone)/main/obj_Close", 2);
        }
        Assert.False(panel.main.activeInHierarchy);
        Assert.False(task.elementContent.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheIceCreamIsSkippedByAWatchedAd()
    {
        var (task, panel) = OpenBQLJS();
        SkipByAd(panel);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void TheFishermanTalksTwiceThenShowsTheFishAndTheIngredientsCountedByKindCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_WNZL_HZ>();
        Tap(task.triggerEle, 3);
        // Two talks leave ATelements[0] at scale one; the third shrinks it to 0.2.
        for (int i = 0; i < 2; i++) Tap(task.chatElement, 3.5f);
        Assert.Equal(Vector3.one, task.ATelements[0].transform.localScale);
        Tap(task.chatElement, 3.5f);
        Assert.Equal(Vector3.one * 0.2f, task.ATelements[0].transform.localScale);
        // Tapping item 2 first must count its kind as 1/1 in the bubble while the other kind is
        // still 0/1.
        Tap(task.ATelements[2], 1);
        Assert.EndsWith("文本1811<color=#8C1111>0/1</color>文本1812<color=#8C1111>1/1</color>文本1813", Bubble);
        foreach (int i in new[] { 0, 1, 3 }) Tap(task.ATelements[i], 0.5f);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheTowerIsClimbedFloorByFloorToItsReward()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_SCBGL_HZ>();
        Tap(task.elementContent, 1);
        var first = Get<TC_Game4_1_SCBGL_HZ>();
        Tap(first.triggerEle, 1);
        Tap(first.taskItem, 1);
        // On the first floor, the trigger and taskItem must be tapped before the stairs lead on.
        Press(first.stairs.transform, 1);

        var colours = Get<TC_Game4_2_SCBGL_HZ>().tC_Game4_2_SecondTc_SCBGL_HZ;
        Press(colours.buttonPaizi, 1);
        // Each colour is pressed through the parent of that colour's image, in this order of
        // indices.
        foreach (int colour in new[] { 1, 0, 2, 1, 1, 2 }) Press(colours.images[colour].transform.parent, 0.5f);
        StandIn.Run(4);
        Press(colours.buttonStairs, 1);

        var third = Get<TC_Game4_3_SCBGL_HZ>();
        Press(third.bigButtonImg, 4);
        // The crystals are pressed from 3 down to 0, between two presses of bigButtonImg.
        for (int i = 3; i >= 0; i--) Press(third.crystalTran[i], 0.1f);
        StandIn.Run(2);
        Press(third.bigButtonImg, 7);
        Press(third.stairs.transform, 1);

        var fourth = Get<TC_Game4_4_SCBGL_HZ>();
        Tap(fourth.triggerEle, 1);
        Tap(fourth.bainiangzi[0], 1);
        var spot = fourth._SecondTc;
        // Presses the first button of each of the four arrays in turn.
        foreach (var points in new[] { spot.buttonImgZero, spot.buttonImgOne, spot.buttonImgTwo, spot.buttonImgThree }) Press(points[0], 0.5f);
        StandIn.Run(4);
        Press(fourth.staris.transform, 1);

        var fifth = Get<TC_Game4_5_SCBGL_HZ>();
        for (int i = 0; i < 5; i++)
        {
            // Finds the place holding value i. IndexOf returns -1 if i is absent, and the press
            // below would then throw.
            int onItsPlace = System.Array.IndexOf(fifth.checkArray, i);
            // If checkArray is {1, 0, …}, then for i = 0 IndexOf gives 1, so image 0 and then
            // image 1 are pressed.
            if (onItsPlace != i) { Press(fifth.fivePersonImgs[i]); Press(fifth.fivePersonImgs[onItsPlace], 0.5f); }
        }
        StandIn.Run(4);
        Press(fifth.obj_Close.transform, 1);
        Tap(task.finishElement, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void TheWhackItemsAreFoundOneByOneAsTheyPopUpAndTheSixthCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LFTMX_HZ>();
        Take(task, 3);
        // Tapping item 0 before any item has popped up must leave the count at 0/6.
        Tap(task.ATelements[0].ElementContent, 0.1f);
        Assert.Equal("0/6", SlotCount);
        for (int n = 1; n <= 6; n++)
        {
            AT_TaskItem up = null;
            for (int f = 0; f < 300 && up == null; f++)
            {
                StandIn.Tick(1 / 30f);
                // Waits up to 300 ticks for one of the first six items with scale x above 0 and an
                // enabled collider; if none is found in time, up stays null and the tap below
                // throws.
                up = task.ATelements.Take(6).FirstOrDefault(i => i.transform.localScale.x > 0 && i.ElementContent.Box2D.enabled);
            }
            Tap(up.ElementContent, 0.1f);
            // The count is not checked after the sixth tap, since that tap completes the task.
            if (n < 6) Assert.Equal(n + "/6", SlotCount);
        }
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheLotusItemsFoundGoToTheirPlacesAndCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_HHYK_HZ>();
        Tap(task.triggerEle, 3);
        for (int i = 0; i < 5; i++) Tap(task.ATelements[i], 0.5f);
        StandIn.Run(1);
        // After the five finds, the last item must sit at scale 1.5 with sorting order 15.
        Assert.Equal(Vector3.one * 1.5f, task.ATelements[4].ElementContent.transform.localScale);
        Assert.Equal(15, task.ATelements[4].ElementContent.SprteR.sortingOrder);
        CollectSouvenir(task, City, 2, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ThePropsAreCountedByKindInTheDirectorsBubbleAndTheLastCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_DJJS_HZ>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Assert.Contains("文本1802<color=#8C1111>1/1</color>文本1803<color=#8C1111>0/1</color>", Bubble);
        for (int i = 1; i < 4; i++) Tap(task.ATelements[i], 0.5f);
        CollectFromNotice(task, City);
        NoErrors();
    }
}
