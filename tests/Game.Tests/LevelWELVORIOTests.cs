/*
 * Plays level WELVORIO (city 18). It covers a find task, QCLLZ's flower, MSHX's round of kings and
 * XGG's pigeon. QCLLZ's growth stage is kept as a string in the level's LevelInfo save field, and
 * the Stage property reads it back. Two of the tests check that value across a scene reload or a
 * seeded save. Each test reaches its task through EnterCity and Task, plays it through taps and,
 * on success, finishes with Collect and NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// WELVORIO: its find tasks played to their souvenirs, and QCLLZ, whose flower grows one stage a visit
/// (the stage kept in the level's save by LevelSceneMananger_WELVORIO) until the last stage gives the souvenir.
/// </summary>
public class LevelWELVORIOTests : LevelPlayTest
{
    /// <summary>
    /// City id for EnterCity, Collect, PlayToSouvenir and the save lookups.
    /// </summary>
    const int WELVORIO = 18;

    [Theory]
    [InlineData("AT_Task1_MNH_WELVORIO")]
    public void FindTasksArePlayedToTheirSouvenir(string task) => PlayToSouvenir(WELVORIO, task);

    /// <summary>
    /// Traced by the QCLLZ tests: "1" after the first visit's tap, "0" once the last stage shows,
    /// and "10" after the souvenir is taken.
    /// </summary>
    static string Stage => Save.LevelDataAsset.GetLevelDataForID(WELVORIO).LevelInfo;

    [Fact]
    public void QCLLZ_OneStageAVisit_TheStageIsSavedAndShownOnTheNextVisit()
    {
        EnterCity(WELVORIO);
        var task = Task<AT_Task11_QCLLZ_WELVORIO>();
        Assert.True(task.huaState[0].activeSelf);
        Tap(task.element);
        // The tap element hides itself, so the flower grows only one stage per visit.
        Assert.False(task.element.gameObject.activeSelf);
        Assert.True(task.huaState[1].activeSelf && !task.huaState[0].activeSelf);
        Assert.Equal("1", Stage);

        // Loading the scene replaces its objects, so the task is fetched again after the
        // two-second run.
        SceneManager.LoadScene("WELVORIO");
        StandIn.Run(2);
        task = Task<AT_Task11_QCLLZ_WELVORIO>();
        Assert.True(task.huaState[1].activeSelf && !task.huaState[0].activeSelf);
        NoErrors();
    }

    [Fact]
    public void QCLLZ_TheLastStageShowsTheSouvenir_TakingItMarksTheFlowerDone()
    {
        // Seeding LevelInfo with "3" before entering starts the flower at huaState[3] without
        // three visits.
        EnterCity(WELVORIO, save => save.LevelDataAsset.GetLevelDataForID(WELVORIO).LevelInfo = "3");
        var task = Task<AT_Task11_QCLLZ_WELVORIO>();
        Assert.True(task.huaState[3].activeSelf);
        Tap(task.element, 1);
        // One tap from stage 3 shows huaState[4], resets Stage to "0" and shows finishElement.
        Assert.True(task.huaState[4].activeSelf);
        Assert.Equal("0", Stage);
        Assert.True(task.finishElement.gameObject.activeSelf);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(task.GetAchieveIsFinish());
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(WELVORIO).SouvenirIsGet[task.achievementID]);
        // Taking the souvenir marks the flower done as "10" rather than returning to a growth
        // stage.
        Assert.Equal("10", Stage);
        NoErrors();
    }

    [Fact]
    public void MSHX_TheKingsAskedRoundInTurnBackToTheFirstFinishTheTask()
    {
        EnterCity(WELVORIO);
        var task = Task<AT_Task12_MSHX_WELVORIO>();
        // The first trigger starts the task, and Achieving confirms it is under way.
        Tap(task.triggers[0].ElementContent, 2.5f);
        Assert.True(Achieving(task));
        foreach (int i in new[] { 1, 2, 3 }) Tap(task.triggers[i].ElementContent);
        // Triggers 1, 2 and 3 in turn, then trigger 0 again, close the round.
        Tap(task.triggers[0].ElementContent, 3);
        Collect(task, WELVORIO);
        NoErrors();
    }

    [Fact]
    public void MSHX_AKingOutOfTurnFailsTheTask()
    {
        EnterCity(WELVORIO);
        var task = Task<AT_Task12_MSHX_WELVORIO>();
        Tap(task.triggers[0].ElementContent, 2.5f);
        // Trigger 2 straight after trigger 0 skips trigger 1, which fails the task.
        Tap(task.triggers[2].ElementContent);
        Assert.False(Achieving(task));
        Assert.False(task.GetAchieveIsFinish());
        NoErrors();
    }

    [Fact]
    public void XGG_ThePigeonChasedThreeTimesToItsLastPerchFinishesTheTask()
    {
        EnterCity(WELVORIO);
        var task = Task<AT_Task14_XGG_WELVORIO>();
        // The pigeon starts at perch 0.
        Assert.Equal(task.bird.pos[0].position, task.bird.transform.position);
        Take(task);
        // Each chase waits time[i] plus 0.2 before the next tap, so the bird has reached perch i.
        // After three chases it sits at pos[3], where the fourth tap catches it.
        for (int i = 1; i <= 3; i++) Tap(task.bird.element, task.bird.time[i] + 0.2f);
        Assert.Equal(task.bird.pos[3].position, task.bird.transform.position);
        Tap(task.bird.element);
        Collect(task, WELVORIO);
        NoErrors();
    }
}
