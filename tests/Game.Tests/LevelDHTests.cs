/*
 * Plays the city-0 tasks: the chest code, the tower chain, the lamp god's questions and smaller
 * tasks. The tower chain starts with the tile puzzle, whose solution opens the tower door. The
 * tower's floor leads to the palace, whose scriptures finish a hidden task. Progress in this chain
 * is stored as flags in the level's LevelInfo string, which a later visit reads through
 * EnterCity's callback.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>DH (city 0): the chest code, and the tower chain (tile puzzle, tower, underground palace) whose progress is saved in the level's data.</summary>
public class LevelDHTests : LevelPlayTest
{
    /// <summary>
    /// The city index is passed to EnterCity, CollectReward and SouvenirsOf.
    /// </summary>
    const int City = 0;
    [Fact]
    public void TheChestsCodeTurnedRightOpensItAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_SFGX_DH>();
        var game = Get<TC_Game5_ShenFanGouXiang_DH>();
        Tap(task.elementContent_baoxiang[0]);
        Assert.True(game.main.activeInHierarchy);
        // Nine presses on the first code button bring up nums1[9]. The tenth press, followed by 4
        // s, closes the pop-up and opens the chest.
        for (int n = 0; n < 9; n++) Press(game.mima_buttons[0], 0.05f);
        Assert.True(game.nums1[9].activeSelf);
        Press(game.mima_buttons[0], 4);
        Assert.False(game.main.activeInHierarchy);
        Assert.True(task.baoxiang[2].activeSelf);
        // The chest's finish element gives souvenir 12.
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[12]);
        NoErrors();
    }

    [Fact]
    public void TheChestSkippedByAnAdOpensIt()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_SFGX_DH>();
        Tap(task.elementContent_baoxiang[0]);
        Press(Get<TC_Game5_ShenFanGouXiang_DH>().skipButton, 4);
        // Skipping must reach the same end as the code, with the finish element shown.
        Assert.True(task.finishElement.MainObj.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheTilesSetUprightOpenTheTowerWhoseFloorLeadsToThePalaceWhereSixScripturesShowTheHiddenTasksReward()
    {
        EnterCity(City);
        var pintu = Get<TC_Game4_1_PinTu_DH>();
        Tap(Find("entry_PinTu").GetComponent<ElementContent>());
        Assert.True(pintu.main.activeInHierarchy);
        for (int i = 0; i < pintu.pintu.Length; i++)
        {
            // The number of presses comes from the tile's z angle in quarter turns, e.g. 270°
            // gives 3 and 360° gives 4 % 4 = 0. Each press is expected to turn the tile a further
            // quarter until it is upright.
            int turns = Mathf.RoundToInt(pintu.pintu[i].localEulerAngles.z / 90) % 4;
            for (int n = 0; n < turns; n++) Press(pintu.pintu_button[i], 0.4f);
        }
        StandIn.Run(4);
        Assert.False(pintu.main.activeInHierarchy);
        Assert.True(pintu.fengshata_door[0].activeSelf);
        // The opened tower is recorded as a flag in the level's LevelInfo.
        Assert.Contains("isAlreadyOpenFengShaTa", Save.LevelDataAsset.GetLevelDataForID(City).LevelInfo);

        // Two taps are needed here, while with the flag already saved a single tap enters the
        // tower.
        Tap(pintu.fengshata_elementContent);
        Tap(pintu.fengshata_elementContent);
        var ta = Get<TC_Game4_2_FengShaTa_DH>();
        Assert.True(ta.main.activeInHierarchy);
        // Pressing the first floor tile reveals the second. The passage button then opens the
        // palace after 1.5 s.
        Press(ta.dizhuan[0].GetComponent<Button>(), 0.05f);
        Assert.True(ta.dizhuan[1].activeSelf);
        Press(ta.tongdao_button, 1.5f);
        var gong = Get<TC_Game4_3_DiGong_DH>();
        Assert.True(gong.main.activeInHierarchy);
        foreach (Button b in gong.jingwen_buttons) Press(b, 0.05f);
        StandIn.Run(4);
        Assert.True(gong.aT_TaskBase_jgsl.finishElement.MainObj.activeSelf);
        // Both flags must be saved with exactly these keys and string values, so the later-visit
        // test can preset the first one.
        Assert.Equal("{\"isAlreadyOpenFengShaTa\":\"true\",\"isAlreadOpenDiGong\":\"true\"}", Save.LevelDataAsset.GetLevelDataForID(City).LevelInfo);
        NoErrors();
    }

    [Fact]
    public void OnALaterVisitTheSavedTowerDoorIsOpenAndTheFirstTapEntersTheTower()
    {
        // Presetting the tower flag makes the level start as if the tile puzzle had been solved
        // earlier.
        EnterCity(City, s => s.LevelDataAsset.GetLevelDataForID(City).LevelInfo = "{\"isAlreadyOpenFengShaTa\":\"true\"}");
        var pintu = Get<TC_Game4_1_PinTu_DH>();
        Assert.True(pintu.fengshata_door[0].activeSelf);
        Tap(pintu.fengshata_elementContent);
        Assert.True(Get<TC_Game4_2_FengShaTa_DH>().main.activeInHierarchy);
        NoErrors();
    }
    /// <summary>Tasks whose own code only changes what is shown or said as their items are found.</summary>
    [Theory]
    [InlineData("AT_IssueTask_FSS_DH")]
    public void ATaskWhoseItemsAreAllFoundIsCompletedAndItsSouvenirCollected(string taskClass) => FindAllToSouvenir(City, taskClass, 1, 0.3f, doneWindowAfter: 4);

    [Theory]
    [InlineData(2, 1, 0, true)]
    [InlineData(0, 0, 0, false)]
    public void TheLampGodsThreeQuestionsAnsweredRightCompleteTheTaskAndAWrongAnswerFailsIt(int first, int second, int third, bool right)
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_PB_DH>();
        var ds = task.tc_DengShen;
        Take(task);
        // The pop-up appears only 1.5 s after the task is taken.
        StandIn.Run(1.5f);
        Assert.True(ds.main.activeInHierarchy);
        Press(ds.first_buttons[first], 0.7f);
        Assert.True(ds.second_images[0].transform.parent.gameObject.activeSelf);
        Press(ds.second_buttons[second], 0.7f);
        Press(ds.thirdly_buttons[third], 0.1f);
        if (right)
        {
            Assert.False(ds.skipButton.gameObject.activeSelf);
            CollectReward(task, City);
        }
        else
        {
            // After a wrong answer the failure text must read this key, and 3.5 s later the pop-up
            // is gone with no souvenir.
            Assert.Equal("文本7", ds.text_failTC.text);
            StandIn.Run(3.5f);
            Assert.False(ds.main.activeInHierarchy);
            Assert.False(SouvenirsOf(City)[task.achievementID]);
        }
        NoErrors();
    }

    [Fact]
    public void ThePassingBirdTappedGivesItsSouvenir()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_QL_DH>();
        // Tapping the bird hides it and collects souvenir 5.
        Tap(task._eleContent, 1);
        Assert.False(task._eleContent.gameObject.activeSelf);
        Assert.True(SouvenirsOf(City)[5]);
        NoErrors();
    }

    [Fact]
    public void BothClimbersBroughtUpTheWallOpenTheCaveAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_DFZ_DH>();
        // Four rounds tap each climber in turn. The longer wait after the second tap lets both
        // move before the next round.
        for (int n = 0; n < 4; n++)
        {
            Tap(task._eleContents[0], 0.05f);
            Tap(task._eleContents[1], 0.6f);
        }
        // The finish is checked by dongkou being hidden and bihuL standing at pathL[2].
        Assert.False(task.dongkou.activeSelf);
        Assert.Equal(task.pathL[2].position, task.bihuL.position);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[14]);
        NoErrors();
    }

    [Fact]
    public void TheTentsCandleLightsOnlyOnceTheTaskIsTakenAndItsPopUpCannotCloseUntilTheRewardIsTaken()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YGB_DH>();
        var tent = task.tC_Game1_ZhangPeng2_DH;
        // Before the task is taken the candle button is locked; the tent is then closed by name
        // and the task taken.
        Tap(task.eleContent_zhangpang2);
        Assert.True(tent.main.activeInHierarchy);
        Assert.False(tent.lazhuButton.interactable);
        Click(tent.obj_Close.name, 0.5f);
        Take(task);
        Tap(task.eleContent_zhangpang2);
        // Lighting the candle shows ygb and hides zhuhuo.
        Press(tent.lazhuButton, 0.05f);
        Assert.True(tent.ygb.activeSelf);
        Assert.False(tent.zhuhuo.activeSelf);
        Click(tent.obj_Close.name, 0.5f);
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 0.3f);
        // After all items are found, the tent cannot be closed until the reward is collected.
        Assert.False(tent.obj_Close.GetComponent<Button>().interactable);
        CollectReward(task, City);
        Assert.True(tent.obj_Close.GetComponent<Button>().interactable);
        NoErrors();
    }
}
