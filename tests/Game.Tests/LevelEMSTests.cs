/*
 * Plays the city-8 tasks: the ring and amulet pop-ups opened from Game_EMS's places, animals
 * tapped in order, tea for guests, lamps, cats, the lattice and the Buddha light. Most tests take
 * a task, drive it with Tap, Press and StandIn.Run, and then collect the reward with
 * CollectReward, which gets an extra argument of 1 here. Failure tests instead check that the tip
 * effects are cleared and the characters say a failure line.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>EMS (city 8): the ring and the amulet pop-ups, opened from their places in the level once their tasks are taken.</summary>
public class LevelEMSTests : LevelPlayTest
{
    const int City = 8;
    [Fact]
    public void TheRingsPartsAllSetCompleteItsTaskAndItsPopUpStaysOpenUntilTheRewardIsTaken()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XJJZ_EMS>();
        var game = task.xinjinComp;
        var places = Get<Game_EMS>();
        Take(task);
        // The first tap on place 0 only shows AT_6_Gameobjects[1]; the pop-up opens on the second
        // tap.
        Tap(places.buttons[0]);
        Assert.True(places.AT_6_Gameobjects[1].activeSelf);
        Assert.False(game.main.activeInHierarchy);
        Tap(places.buttons[0]);
        Assert.True(game.main.activeInHierarchy);
        foreach (Button b in game.btn_Parts) Press(b, 0.05f);
        // While isCanCloseWindow is false, CloseWindow leaves the pop-up open, which the
        // half-second wait confirms.
        Assert.False(game.isCanCloseWindow);
        game.CloseWindow();
        StandIn.Run(0.5f);
        Assert.True(game.main.activeInHierarchy);
        CollectReward(task, City, 1);
        // After the reward, the close button does close the pop-up.
        Press(game.obj_Close.GetComponent<Button>(), 0.5f);
        Assert.False(game.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void TheAmuletsCharmsAllHungCompleteItsTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_PAF_EMS>();
        var game = task.pinganfuComps;
        Take(task);
        Tap(Get<Game_EMS>().buttons[1]);
        Assert.True(game.main.activeInHierarchy);
        foreach (Button b in game.btn_Parts) Press(b, 0.05f);
        // The amulet pop-up becomes closable only once the reward is collected.
        Assert.False(game.isCanCloseWindow);
        CollectReward(task, City, 1);
        Assert.True(game.isCanCloseWindow);
        NoErrors();
    }

    [Fact]
    public void TheFourAnimalsTappedInTheHintedOrderAndToldToTheKeeperCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XMM_EMS>();
        Take(task);
        // The tip effect marks which animal comes next, so each of the four must show it in turn
        // before being tapped.
        for (int i = 0; i < 4; i++)
        {
            Assert.True(task.ATelements[i].isShowTipsEffect);
            Tap(task.ATelements[i].ElementContent, 0.3f);
        }
        // A second Take, after all four animals, tells the keeper.
        Take(task);
        CollectReward(task, City, 1);
        NoErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnAnimalOutOfOrderOrTellingTheKeeperTooEarlyFailsTheTask(bool early)
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XMM_EMS>();
        Take(task);
        Tap(task.ATelements[0].ElementContent, 0.3f);
        // The early case tells the keeper after one animal; the other case skips from animal 0 to
        // animal 2.
        if (early) Take(task);
        else Tap(task.ATelements[2].ElementContent, 0.3f);
        // Either mistake clears every tip effect and sets the first animal's line to the given
        // key.
        Assert.All(task.ATelements, a => Assert.False(a.isShowTipsEffect));
        Assert.Equal("文本211", task.ATelements[0].chatStr);
        NoErrors();
    }
    /// <summary>Tasks whose own code only changes what is shown or said as their items are found.</summary>
    [Theory]
    [InlineData("AT_IssueTask_HGQ_EMS")]
    public void ATaskWhoseItemsAreAllFoundIsCompletedAndItsSouvenirCollected(string taskClass) => FindAllToSouvenir(City, taskClass, 1, 0.3f, doneWindowAfter: 1);

    [Fact]
    public void TheBuddhaLightTappedWhileItShowsGivesItsSouvenir()
    {
        EnterCity(City);
        var task = Get<AT_BaseTask_SFPX_EMS>();
        Assert.False(task.button.gameObject.activeSelf);
        // Polls in one-second steps, up to 60 simulated seconds, until the light's button appears.
        for (int s = 0; s < 60 && !task.button.gameObject.activeSelf; s++) StandIn.Run(1);
        Assert.True(task.buddhaLight.activeSelf);
        Tap(task.button, 1);
        Assert.False(task.buddhaLight.activeSelf);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    /// <summary>What the guests ask for now (the bubbles on show).</summary>
    static string[] Asked() => Object.FindObjectsOfType<NormalChatModel>().Where(m => m.gameObject.activeInHierarchy).Select(m => m.GetComponentInChildren<Text>().text).ToArray();

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TeaPouredForEachGuestWhoAsksForTeaAndNotForDishesCompletesTheTaskAndAMissedTeaFailsIt(bool pourAll)
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_CZTH_EMS>();
        Take(task);
        bool missed = false;
        // Six rounds of 3.4 s each. In a round whose bubble contains the tea key, the test pours
        // at ATelements[round % 4] (e.g. round 5 pours at element 1) or, when not pouring, marks
        // the tea as missed and stops.
        for (int round = 0; round < 6 && !missed; round++)
        {
            StandIn.Run(0.2f);
            if (Asked().Any(t => t.Contains("文本200")))
            {
                if (pourAll) Tap(task.ATelements[round % 4].ElementContent, 0.1f);
                else missed = true;
            }
            StandIn.Run(3.2f);
        }
        if (pourAll)
        {
            StandIn.Run(1);
            Get<SucTellTC>().CloseWindow();
            StandIn.Run(1);
            Tap(task.finishElement.ElementContent, 1);
            Assert.True(SouvenirsOf(City)[task.achievementID]);
        }
        else
        {
            StandIn.Run(1);
            // After a missed tea, the trigger's line has changed from its idle "……" and no
            // souvenir is recorded.
            Assert.NotEqual("……", task.triggerEle.chatStr);
            Assert.False(SouvenirsOf(City)[task.achievementID]);
        }
        NoErrors();
    }

    [Fact]
    public void EachItemTurnsItsNeighboursLampsAndAllLampsLitCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_LHD_EMS>();
        Take(task);
        // Child 1 of each lamp is its lit state, and all start off.
        Assert.All(task.lights.Cast<Transform>(), l => Assert.False(l.GetChild(1).gameObject.activeSelf));
        // Tapping item 1 lights lamps 0 and 2. Tapping item 0 next lights the rest.
        Tap(task.ATelements[1].ElementContent, 1.2f);
        Assert.Equal(new[] { true, false, true }, task.lights.Cast<Transform>().Select(l => l.GetChild(1).gameObject.activeSelf));
        Tap(task.ATelements[0].ElementContent, 1.2f);
        CollectReward(task, City, 1);
        NoErrors();
    }

    [Fact]
    public void ACatShakenThreeTimesLeavesItsHidingPlaceWhichThenCountsAndAllFourCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_JGJ_EMS>();
        Take(task);
        // Cats 0, 2 and 3 are shaken together in each of three rounds. The first item's hiding
        // place (child 2) must still be shown at the start of every round.
        int[] hides = { 0, 2, 3 };
        for (int n = 0; n < 3; n++)
        {
            Assert.True(task.ATelements[0].MainObj.transform.GetChild(2).gameObject.activeSelf);
            foreach (int i in hides) Tap(task.ATelements[i].ElementContent, 0.05f);
            StandIn.Run(1.5f);
        }
        // After three shakes the three hiding places are gone but nothing is counted yet. All four
        // items are then tapped to complete the task.
        Assert.All(hides, i => Assert.False(task.ATelements[i].MainObj.transform.GetChild(2).gameObject.activeSelf));
        Assert.Equal("0/4", task.GetTaskCountInfo());
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 0.3f);
        CollectReward(task, City, 1);
        NoErrors();
    }

    [Fact]
    public void OnceTheDarkLatticesSouvenirIsCollectedItsSwitchSlidesTheLatticeUpAndDown()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_FJQB_EMS>();
        // The lattice's parent stays hidden until the souvenir is collected.
        Assert.False(task.lattice.parent.gameObject.activeSelf);
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 0.3f);
        StandIn.Run(1);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        Tap(task.latticeSwitch, 0.5f);
        // The switch moves the lattice to y 0.6 and back to 0, compared to three decimal places.
        Assert.Equal(0.6f, task.lattice.localPosition.y, 3);
        Tap(task.latticeSwitch, 0.5f);
        Assert.Equal(0f, task.lattice.localPosition.y, 3);
        NoErrors();
    }
}
