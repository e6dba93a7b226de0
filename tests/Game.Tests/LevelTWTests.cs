/*
 * Plays level TW (city 19) through its tasks and checks what each leaves behind: a find task
 * through PlayToSouvenir, SJGL's pop-up, WWZHB's answer steered by winProbability, ZJYB's pair of
 * items, and GYHL's countdown. Most tests enter the city, fetch the task, take it and act on its
 * elements before Collect. They end with NoErrors. WWZHB and ZJYB also check the paixu ordering
 * board, whose obj_ATs slots light up as souvenirs are taken.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// TW: its find tasks played to their souvenirs, the SJGL pop-up, the lucky question (WWZHB), the pair of
/// items (ZJYB), the countdown to stop (GYHL) and the ordering board they fill (OXJYD).
/// </summary>
public class LevelTWTests : LevelPlayTest
{
    /// <summary>
    /// City id passed to EnterCity, PlayToSouvenir and Collect.
    /// </summary>
    const int TW = 19;

    [Theory]
    [InlineData("AT_Task10_PCMX_TW")]
    public void FindTasksArePlayedToTheirSouvenir(string task) => PlayToSouvenir(TW, task);

    [Fact]
    public void SJGL_ItemsAreFoundInItsPopup_WhichStaysOpenUntilTheSouvenirIsTaken()
    {
        EnterCity(TW);
        var task = Task<AT_Task1_SJGL_TW>();
        var panel = Get<Game1_SJGL_Control_TW>();
        Take(task);
        Tap(task.ele_SJGL, 1);
        Assert.True(panel.main.activeSelf);
        FindAll(task);
        Assert.True(panel.isGameOver);
        // Closing while isGameOver but before Collect must leave main active, so the pop-up cannot
        // be shut before the souvenir is taken.
        panel.CloseWindow();
        StandIn.Run(1);
        Assert.True(panel.main.activeSelf);
        Collect(task, TW);
        // After Collect the same CloseWindow call does hide main.
        panel.CloseWindow();
        StandIn.Run(1);
        Assert.False(panel.main.activeSelf);
        // The found element's Box2D collider stays disabled after the pop-up closes.
        Assert.False(task.ATelements[0].ElementContent.Box2D.enabled);
        NoErrors();
    }

    [Fact]
    public void WWZHB_AWrongAnswerFailsTheTask()
    {
        EnterCity(TW);
        var task = Task<AT_Task2_WWZHB_TW>();
        Take(task);
        // -1 here makes the answer lose and 1 in the next test makes it win, so neither outcome
        // depends on chance.
        task.winProbability = -1;
        Tap(task.ATelements[0].ElementContent, 3);
        Assert.False(Achieving(task));
        // A lost answer sets element 0's chatStr to the first item of dynamic text 1402.
        Assert.Equal(Get<CFGMananger>().GetDynamicText(1402).Item1, task.ATelements[0].chatStr);
        NoErrors();
    }

    [Fact]
    public void WWZHB_ARightAnswerBringsTheKingAndFillsSlot2OfTheBoard()
    {
        EnterCity(TW);
        var task = Task<AT_Task2_WWZHB_TW>();
        Take(task);
        task.winProbability = 1;
        Tap(task.ATelements[1].ElementContent, 3);
        Collect(task, TW);
        // The king's souvenir lights slot 2 of the paixu board.
        Assert.True(task.paixu.obj_ATs[2].activeSelf);
        NoErrors();
    }

    [Fact]
    public void ZJYB_EitherOfThePairTakesBoth_AndTheSouvenirFillsSlot3OfTheBoard()
    {
        EnterCity(TW);
        var task = Task<AT_Task14_ZJYB_TW>();
        Take(task);
        // Tapping element 4 also disables element 0's collider, so one tap takes both of the pair.
        Tap(task.ATelements[4].ElementContent);
        Assert.False(task.ATelements[0].ElementContent.Box2D.enabled);
        // Elements 1, 2 and 3 remain to be found after the pair.
        foreach (int i in new[] { 1, 2, 3 }) Tap(task.ATelements[i].ElementContent);
        Collect(task, TW);
        Assert.True(task.paixu.obj_ATs[3].activeSelf);
        // Slot 1 stays off, so this souvenir lights only slot 3.
        Assert.False(task.paixu.obj_ATs[1].activeSelf);
        NoErrors();
    }

    [Fact]
    public void GYHL_StoppingTheCountAt7Wins()
    {
        EnterCity(TW);
        var task = Task<AT_Task4_GYHL_TW>();
        Take(task);
        // The only difference from the early-stop test is the wait passed here, 8.5 against 2.
        Tap(task.ele_Start, 8.5f);
        Tap(task.ele_Pause);
        Collect(task, TW);
        NoErrors();
    }

    [Fact]
    public void GYHL_StoppingEarlyFailsAndCanBeGivenUp()
    {
        EnterCity(TW);
        var task = Task<AT_Task4_GYHL_TW>();
        Take(task);
        Tap(task.ele_Start, 2);
        Tap(task.ele_Pause);
        // With retry false the failed task is given up, which the next assert confirms.
        FailThen(retry: false);
        Assert.False(Achieving(task));
        NoErrors();
    }
}
