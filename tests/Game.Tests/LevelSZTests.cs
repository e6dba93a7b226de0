/*
 * Plays level SZ's achievement tasks and mini-game pop-ups from a fresh entry, each to its
 * souvenir through CollectSouvenir. Where a task can fail, it is also played to the fail pop-up,
 * which is then closed, retried through GameAgainTC's obj_Ad, or given up through its obj_Close.
 * Pop-up buttons are pushed with Press, and scene objects with Tap or StandIn.Click.
 * Random-dependent tasks are pinned by seeding Random before the draw, or by waiting until the
 * wanted state shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>SZ's own achievement tasks and mini-game pop-ups, played from the level entered from the hall.</summary>
public class LevelSZTests : LevelPlayTest
{
    /// <summary>
    /// Level id passed to EnterCity, to CollectSouvenir and to GetLevelDataForID.
    /// </summary>
    const int SZ = 24;

    /// <summary>
    /// Opens the lock pop-up from a fresh entry of the level. It taps SZ_AT07's trigger and then
    /// its door, clicks boxButton, and returns the number panel after asserting it is showing. The
    /// task is handed out through out so the caller can collect its souvenir.
    /// </summary>
    SZ_TC_07_ChooseNumberPanel OpenTheLock(out SZ_AT07 task)
    {
        EnterCity(SZ);
        task = Get<SZ_AT07>();
        Tap(task.triggerEle, 3);
        Tap(task.DoorCliclElementContent, 1);
        Click("SZ_TC_07/main/boxButton");
        SZ_TC_07_ChooseNumberPanel lockPanel = Get<SZ_TC_07>().Tc07ChooseNumberPanel;
        Assert.True(lockPanel.mainObj.activeInHierarchy);
        return lockPanel;
    }

    [Fact]
    public void AWrongCodeFailsTheTaskAndItsCodeOpensTheLock()
    {
        SZ_TC_07_ChooseNumberPanel lockPanel = OpenTheLock(out SZ_AT07 task);
        // One press on the first button and nothing else, which does not match the code below, so
        // confirming fails.
        Assert.True(StandIn.Click(lockPanel.buttons[0].gameObject));
        Press(lockPanel.buttonComfirm, 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Assert.False(Get<SZ_TC_07>().boxOpen.activeSelf);

        // Re-entering without a save edit works here, because the failing run collected nothing.
        lockPanel = OpenTheLock(out task);
        // buttons[d] is pressed code[d] times from the panel's fresh state: 6, 8, 3 and then 7
        // presses.
        int[] code = { 6, 8, 3, 7 };
        for (int d = 0; d < 4; d++)
            for (int i = 0; i < code[d]; i++) Assert.True(StandIn.Click(lockPanel.buttons[d].gameObject));
        Press(lockPanel.buttonComfirm, 4);
        Assert.True(Get<SZ_TC_07>().boxOpen.activeSelf);
        Assert.False(lockPanel.mainObj.activeInHierarchy);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheLockIsOpenedByAWatchedAdAndItsPopUpClosesOnceTheRewardIsTakenAndTheCharacterTold()
    {
        SZ_TC_07_ChooseNumberPanel lockPanel = OpenTheLock(out SZ_AT07 task);
        // Pressing the jump button opens the box without entering any code.
        Press(lockPanel.jumpGameButton, 4);
        Assert.True(Get<SZ_TC_07>().boxOpen.activeSelf);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        Tap(task.triggerEle, 1);  // the pop-up's close waits for this tap after the task is done
        Click("SZ_TC_07/main/btn_Close", 1);
        Assert.False(Get<SZ_TC_07>().main.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheLinkedDialsAreTurnedToTheirMarksOrSkippedByAd()
    {
        EnterCity(SZ);
        SZ_AT05 task = Get<SZ_AT05>();
        SZ_TC_05 dials = Get<SZ_TC_05>();
        // Before the trigger is tapped, the door does not open the dials.
        Tap(task.doorElment, 1);
        Assert.False(dials.main.activeInHierarchy);
        Tap(task.triggerEle, 3);
        Tap(task.doorElment, 1);
        Assert.True(dials.main.activeInHierarchy);
        // Turning module 0 alone does not finish the game. Module 2 completes it, after which the
        // pop-up closes and the fountain shows.
        Press(dials.RotateModules[0].GetComponent<Button>(), 0.5f);
        Assert.False(dials.isGameOver);
        Press(dials.RotateModules[2].GetComponent<Button>(), 4);
        Assert.True(dials.isGameOver);
        Assert.False(dials.main.activeInHierarchy);
        Assert.True(task.fountain.activeSelf);
        CollectSouvenir(task, SZ, 1, task.finishElement);

        // Clearing souvenir 5 in the save lets the dials be played again after the collect above.
        EnterCity(SZ, s => s.LevelDataAsset.GetLevelDataForID(SZ).SouvenirIsGet[5] = false);
        task = Get<SZ_AT05>();
        dials = Get<SZ_TC_05>();
        Tap(task.triggerEle, 3);
        Tap(task.doorElment, 1);
        Press(dials.jumpGameButton, 4);
        Assert.False(dials.main.activeInHierarchy);
        Assert.True(task.fountain.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ThePriceIsGuessedOrThreeWrongGuessesFailTheTask()
    {
        EnterCity(SZ);
        SZ_AT02 task = Get<SZ_AT02>();
        SZ_TC_02_ChooseValuePanel guess = task.ChooseValuePanel;
        Tap(task.triggerEle, 1);
        Assert.True(guess.mainObj.activeInHierarchy);
        // Each module gets a wrong guess: one press of its first lower-value button and then
        // confirm. The module must then show slowOrAddFlagsSpr[1]. Once all modules have guessed
        // wrong, the task fails.
        foreach (SZ_TC_02_ChooseValueModule wrong in guess.ValueModules)
        {
            Assert.True(StandIn.Click(wrong.slowValueButtons[0].gameObject));
            Press(wrong.comfirmButton, 0.5f);
            Assert.Equal(wrong.slowOrAddFlagsSpr[1], wrong.slowOraddImg.overrideSprite);
        }
        StandIn.Run(2);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Close", 1);
        Assert.False(guess.mainObj.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        EnterCity(SZ);
        task = Get<SZ_AT02>();
        guess = task.ChooseValuePanel;
        Tap(task.triggerEle, 1);
        SZ_TC_02_ChooseValueModule first = guess.ValueModules[0];
        // Only the first module is used. addVlaueButtons[d] is pressed price[d] times, that is 2,
        // 3, 4, 6 and 8 presses.
        int[] price = { 2, 3, 4, 6, 8 };
        for (int d = 0; d < price.Length; d++)
            for (int i = 0; i < price[d]; i++) Assert.True(StandIn.Click(first.addVlaueButtons[d].gameObject));
        Press(first.comfirmButton, 4);
        Assert.False(guess.mainObj.activeInHierarchy);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void AboveTheTaskLimitThePhotoTaskOffersNoCamera()
    {
        EnterCity(SZ);
        // The other three tasks are taken first, through TaskNamed and Take. With those held,
        // tapping SZ_AT04's trigger leaves its photo element hidden.
        foreach (string name in new[] { "SZ_AT08", "SZ_AT10", "SZ_AT11" }) Take((AT_IssueTask)TaskNamed(name));
        SZ_AT04 photo = Get<SZ_AT04>();
        Tap(photo.triggerEle, 1);
        Assert.False(photo._elementContent.gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>SZ_AT03's character is out once souvenir 8 is got.</summary>
    static void Souvenir8(LocalSaveStruct save) => save.LevelDataAsset.GetLevelDataForID(SZ).SouvenirIsGet[8] = true;

    [Fact]
    public void AWrongPathFailsIsRetriedByAdAndTheRightPathTakesTheBoatToItsEnd()
    {
        EnterCity(SZ, Souvenir8);
        SZ_AT03 task = Get<SZ_AT03>();
        SZ_TC_03 river = Get<SZ_TC_03>();
        Tap(task.triggerEle, 4);
        Assert.True(river.main.activeInHierarchy);
        // Confirming before any path is built fails: the river pop-up closes and the fail pop-up
        // follows.
        Press(river.comfirmButton, 2.5f);
        Assert.False(river.main.activeInHierarchy);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        // The ad retry reopens the river pop-up.
        Click("GameAgainTC(Clone)/main/obj_Ad", 4);
        Assert.True(river.main.activeInHierarchy);

        // _currectArr lists the moduleBuiltTransform children to click, in order. After
        // confirming, liBai has to end at endTransform.
        foreach (int cell in river._currectArr) Assert.True(StandIn.Click(river.moduleBuiltTransform.GetChild(cell).gameObject));
        Press(river.comfirmButton, 6.5f);
        Assert.Equal(river.endTransform.position, river.liBai.position);
        Assert.False(river.main.activeInHierarchy);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ThePathIsShownByAWatchedAd()
    {
        EnterCity(SZ, Souvenir8);
        SZ_AT03 task = Get<SZ_AT03>();
        SZ_TC_03 river = Get<SZ_TC_03>();
        Tap(task.triggerEle, 4);
        // Pressing the jump button finishes the river without building a path.
        Press(river.jumpGameButton, 6.5f);
        Assert.False(river.main.activeInHierarchy);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    /// <summary>Tasks whose own code changes the count (item 0 counting twice, a target of two) or what shows around their items.</summary>
    [Theory, InlineData("SZ_AT08"), InlineData("SZ_AT10"), InlineData("SZ_AT11"), InlineData("SZ_AT13")]
    public void ATaskWhoseItemsAreFoundIsCompletedAndItsSouvenirTaken(string name) => ItemsFoundToSouvenir(SZ, name);

    /// <summary>Runs until the photo task's mother shows the given state (she turns at random every two seconds).</summary>
    static void UntilMotherShows(SZ_AT04 task, int state)
    {
        // Polls every 0.5 s for at most 40 steps, 20 s in all. It then asserts the sprite, so a
        // state that never shows fails the test here.
        for (int i = 0; i < 40 && task._spriteRenderer.sprite != task._momsStates[state]; i++) StandIn.Run(0.5f);
        Assert.Equal(task._momsStates[state], task._spriteRenderer.sprite);
    }

    [Fact]
    public void ThePhotoTakenAsTheMotherTurnsAwayFailsAndIsRetriedAndTakenAsSheFacesCompletes()
    {
        EnterCity(SZ);
        SZ_AT04 task = Get<SZ_AT04>();
        Tap(task.triggerEle, 1);
        // Seeding Random fixes the mother's turning, so both the states waited for below come
        // within the polling limit.
        Random.InitState(2);
        // The photo is taken while state 0 shows, which fails. The photo element hides until the
        // ad retry brings it back.
        UntilMotherShows(task, 0);
        Tap(task._elementContent, 2.5f);
        Assert.False(task._elementContent.gameObject.activeSelf);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Ad", 2);
        Assert.True(task._elementContent.gameObject.activeSelf);
        // Taken while state 1 shows, the photo completes the task.
        UntilMotherShows(task, 1);
        Tap(task._elementContent, 2);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void TheDigTurnsUpTheTreasureOrSomethingElseAndFails()
    {
        EnterCity(SZ);
        SZ_AT06 task = Get<SZ_AT06>();
        Tap(task.triggerEle, 3);
        // Seed 1 makes the dig turn up _treasures[0]. That ends with neither a souvenir nor the
        // success pop-up.
        Random.InitState(1);
        Tap(task.triggerEle, 5);
        Assert.True(task._treasures[0].activeSelf);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));

        EnterCity(SZ);
        task = Get<SZ_AT06>();
        Tap(task.triggerEle, 3);
        // Seed 0 turns up _treasures[2], the treasure that completes the task. It hides again once
        // the souvenir is collected.
        Random.InitState(0);
        Tap(task.triggerEle, 5);
        Assert.True(task._treasures[2].activeSelf);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        Assert.False(task._treasures[2].activeSelf);
        NoErrors();
    }

    [Fact]
    public void AfterHearingTheThreeTheRightOneIsPickedOrAWrongPickEndsInTheFailLine()
    {
        EnterCity(SZ);
        SZ_AT_01 task = Get<SZ_AT_01>();
        Tap(task.triggerEle, 3);
        // The three bubbles stay hidden until every person has been tapped and the trigger is
        // tapped once more.
        Assert.False(task._threePaoPaos.activeSelf);
        foreach (AT_TaskItem person in task.ATelements) Tap(person, 0.5f);
        Tap(task.triggerEle, 1);
        Assert.True(task._threePaoPaos.activeSelf);
        // _threeclcik[1] is a wrong pick: the bubbles close with no success pop-up, and a later
        // trigger tap does not bring them back.
        Tap(task._threeclcik[1], 2);
        Assert.False(task._threePaoPaos.activeSelf);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.triggerEle, 1);
        Assert.False(task._threePaoPaos.activeSelf);

        EnterCity(SZ);
        task = Get<SZ_AT_01>();
        Tap(task.triggerEle, 3);
        Tap(task.triggerEle, 1);
        // _threeclcik[0] is the right pick.
        Tap(task._threeclcik[0], 2);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }

    [Fact]
    public void ItemsAreTakenUntilEachGroupLeavesAnEvenNumberOrTooFewAndTheTaskFails()
    {
        EnterCity(SZ);
        SZ_AT12 task = Get<SZ_AT12>();
        Tap(task.triggerEle, 3);
        // Taking item 1 right after item 0 fails the task.
        Tap(task.ATelements[0], 0.3f);
        Tap(task.ATelements[1], 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));

        EnterCity(SZ);
        task = Get<SZ_AT12>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 0.3f);
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        // Item 0 alone does not finish the task. Item 13 after it completes it.
        Tap(task.ATelements[13], 2);
        CollectSouvenir(task, SZ, 1, task.finishElement);
        NoErrors();
    }
}
