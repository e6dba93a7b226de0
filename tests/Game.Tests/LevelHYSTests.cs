/*
 * Plays the city-9 tasks. Most tests take a task with triggerEle, tap its ATelements, and check
 * SlotCount or the Bubble text before collecting through CollectFromNotice. Two tests control the
 * outcome with their own helpers: SeedFor and Shake pick a seed before the tree is shaken, and
 * SolvePicture reads the private menLianIndex to learn which door is right. Failure paths close
 * the fail window and check that no souvenir model appears, or retry through CloseFailThen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>HYS's own tasks, played from the level entered from the hall.</summary>
public class LevelHYSTests : LevelPlayTest
{
    const int City = 9;

    [Fact]
    public void TheHornOwnerCountsOnlyOnceHerHornIsFoundAndHerSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_BJSMX_HYS>();
        Tap(task.triggerEle, 3);
        Assert.Equal("0/4", SlotCount);
        // Before NJ is tapped, tapping ATelements[0] must not raise the count.
        Tap(task.ATelements[0], 1);
        Assert.Equal("0/4", SlotCount);
        Tap(task.NJ, 1);
        Assert.False(task.NJ.gameObject.activeSelf);
        Tap(task.ATelements[0], 1);
        Assert.Equal("1/4", SlotCount);
        for (int i = 1; i < 4; i++) Tap(task.ATelements[i], 1);
        CollectFromNotice(task, City);
        NoErrors();
    }

    /// <summary>
    /// Returns the lowest seed from 0 to 99 whose first System.Random Next(0, 2) equals value.
    /// First throws if no seed in that range matches; only 0 and 1 are ever asked for.
    /// </summary>
    static int SeedFor(int value) => Enumerable.Range(0, 100).First(s => new System.Random(s).Next(0, 2) == value);

    static void Shake(AT_IssueTask_HTMY_HYS task, int drop)
    {
        // Two taps on xrz come first. The seed is set just before the third tap, whose 2.5 s wait
        // follows the drop.
        Tap(task.xrz, 1);
        Tap(task.xrz, 1);
        Random.InitState(SeedFor(drop));
        Tap(task.xrz, 2.5f);
    }

    [Fact]
    public void TheShakenTreeDropsTheKeyThatLetsTheOwnerCountAndTheTaskComplete()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_HTMY_HYS>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Assert.Equal("0/6", SlotCount);
        // The other five items count up to 5/6, while ATelements[0] stays uncounted until yaoshi
        // is shown.
        for (int i = 1; i < 6; i++) Tap(task.ATelements[i], 1);
        Assert.Equal("5/6", SlotCount);
        Shake(task, 1);
        Assert.True(task.yaoshi.activeSelf);
        Tap(task.ATelements[0], 1);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void TheShakenTreeDroppingTheOtherThingFailsTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_HTMY_HYS>();
        Tap(task.triggerEle, 3);
        Shake(task, 0);
        Assert.False(task.yaoshi.activeSelf);
        StandIn.Run(2);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        // After closing the fail window, isClick must be false again.
        Assert.False(task.isClick);
        NoErrors();
    }

    /// <summary>
    /// Each row gives the task type, its item count, the index of the second item tapped, and the
    /// bubble text expected after tapping item 0 and that second item.
    /// </summary>
    [Theory]
    [InlineData(typeof(AT_IssueTask_SMYP_HYS), 6, 4, "文本1113<color=#8C1111>1/2</color>文本1114<color=#8C1111>0/2</color>文本1115<color=#8C1111>1/2</color>")]
    [InlineData(typeof(AT_IssueTask_ADLSC_HYS), 11, 5, "文本1100<color=#8C1111>1/2</color>文本1101<color=#8C1111>0/3</color>文本1102<color=#8C1111>1/1</color>")]
    public void TheItemsAreCountedByKindInTheBubbleAndTheLastCompletesTheTask(System.Type type, int count, int second, string counts)
    {
        EnterCity(City);
        var task = (AT_IssueTask)Object.FindObjectOfType(type);
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 1);
        Tap(task.ATelements[second], 1);
        Assert.Contains(counts, Bubble);
        // Two items have been tapped, so for the first row the counter reads "2/6".
        Assert.Equal("2/" + count, SlotCount);
        // Taps the remaining items, skipping the second one already tapped; the last tap completes
        // the task.
        for (int i = 1; i < count; i++)
            if (i != second) Tap(task.ATelements[i], 0.3f);
        CollectFromNotice(task, City);
        NoErrors();
    }

    /// <summary>Takes the picture task and swaps its pieces back into order; returns the right door.</summary>
    static int SolvePicture(AT_IssueTask_TBE_HYS task)
    {
        Tap(task.triggerEle, 3);
        // Each pair is tapped a then b, with a shorter wait after a than after b. These two pairs
        // put the picture back in order.
        foreach ((int a, int b) in new[] { (2, 6), (3, 5) })
        {
            Tap(task.ATelements[a], 0.2f);
            Tap(task.ATelements[b], 0.7f);
        }
        StandIn.Run(1.5f);
        // Reads the private instance field menLianIndex by reflection. The tests then use 1 -
        // right as the wrong door, which assumes the value is 0 or 1.
        return (int)typeof(AT_IssueTask_TBE_HYS).GetField("menLianIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(task);
    }

    [Fact]
    public void ThePictureSwappedBackOpensTheDoorsAWrongDoorIsRetriedAndTheRightOneCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TBE_HYS>();
        int right = SolvePicture(task);
        // From index 2 on, the five pieces must end with sorting orders 6 down to 2.
        Assert.Equal(new[] { 6, 5, 4, 3, 2 }, task.ATelements.Skip(2).Select(e => e.ElementContent.SprteR.sortingOrder));
        // A wrong door is tapped first. The ad retry lets the right door be tapped next, and
        // objs[right] must then be shown.
        Tap(task.ATelements[1 - right], 2.5f);
        CloseFailThen(retry: true);
        Tap(task.ATelements[right], 1);
        Assert.True(task.objs[right].activeSelf);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void AWrongDoorGivenUpFailsThePictureTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TBE_HYS>();
        int right = SolvePicture(task);
        Tap(task.ATelements[1 - right], 2.5f);
        CloseFailThen(retry: false);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        // After giving up, isTrigger must be false.
        Assert.False(task.isTrigger);
        NoErrors();
    }

    [Fact]
    public void ThePictureTaskIsSkippedByAWatchedAd()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_TBE_HYS>();
        Tap(task.triggerEle, 3);
        Click("TC_Game4_TBE_HYS/btn_Skip", 1);
        CollectFromNotice(task, City);
        NoErrors();
    }

    static void LightAll(AT_IssueTask_KSTT_HYS task)
    {
        // The lamps are lit in the order 4, 0, 2, 1, 3, with 0.1 s between taps.
        foreach (int lamp in new[] { 4, 0, 2, 1, 3 })
        {
            // StandIn.Tap returns a bool, and asserting it true stops the test at the first tap
            // that does not land.
            Assert.True(StandIn.Tap(task.ATelements[lamp].gameObject));
            StandIn.Run(0.1f);
        }
    }

    [Fact]
    public void TheFiveLampsLitTogetherPassTheCheckAndCompleteTheLampTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KSTT_HYS>();
        Tap(task.triggerEle, 3);
        // Checking with no lamp lit fails first. The retry then lets all five be lit and checked.
        Tap(task.ATelements[5], 2.5f);
        CloseFailThen(retry: true);
        LightAll(task);
        Assert.All(task.lightIma, l => Assert.True(l.activeSelf));
        Tap(task.ATelements[5], 1);
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void ALampGoneOutBeforeTheCheckFailsTheLampTaskWhenGivenUp()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_KSTT_HYS>();
        Tap(task.triggerEle, 3);
        LightAll(task);
        // One second after LightAll, lamp 1 must have gone out, so the check fails.
        StandIn.Run(1);
        Assert.False(task.lightIma[1].activeSelf);
        Tap(task.ATelements[5], 2.5f);
        CloseFailThen(retry: false);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }

    [Fact]
    public void OnlyTheFifthPickCompletesThePickTaskAndAnyOtherFailsIt()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_MZLT_HYS>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[1], 2.5f);
        // A wrong pick disables the collider of ATelements[4], so the right pick can't be made in
        // the same run.
        Assert.False(task.ATelements[4].ElementContent.Box2D.enabled);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        // Entering the city again starts the task over, and a first pick of ATelements[4] then
        // completes it.
        EnterCity(City);
        task = Get<AT_IssueTask_MZLT_HYS>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[4], 1);
        CollectFromNotice(task, City);
        NoErrors();
    }
}
