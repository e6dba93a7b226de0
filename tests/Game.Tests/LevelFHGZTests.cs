/*
 * Plays the city-20 tasks through the LevelPlayTest helpers. Each test enters the city, gets the
 * task object with Get, drives it by taps separated by waits, and checks scene objects, the task
 * counter or the city's souvenir flags before ending on NoErrors. On the failure paths the test
 * closes ChallangeFailTC and then either stops or uses GameAgainTC to retry or give up. The
 * assertions depend on the exact order of taps and waits. Both photo tests call Pose, so the
 * failing one differs from the passing one only by the extra cat tap and the retry.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>FHGZ (city 20): the blood-duck dish, where a wrong duck fails the task.</summary>
public class LevelFHGZTests : LevelPlayTest
{
    const int City = 20;
    [Fact]
    public void TheRightDuckRiceAndChiliCompleteTheDishAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XBY_FHGZ>();
        Take(task);
        // Every task item is tapped before yazi[0], so the duck tap is the last step; the check
        // after it expects yazi[0] to still be shown.
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 0.3f);
        Tap(task.yazi[0].ElementContent);
        Assert.True(task.yazi[0].gameObject.activeSelf);
        CollectReward(task, City, 1);
        NoErrors();
    }

    [Fact]
    public void AWrongDuckTakenFirstFailsTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_XBY_FHGZ>();
        Take(task);
        // yazi[1] is tapped before any item. The asserts then expect both it and ATelements[1] to
        // be hidden, and a fail window to be open for closing.
        Tap(task.yazi[1].ElementContent, 2.7f);
        Assert.False(task.yazi[1].gameObject.activeSelf);
        Assert.False(task.ATelements[1].gameObject.activeSelf);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(1);
        // After the failure, tapping ATelements[0] must not move the counter off "0/3", and the
        // souvenir flag for achievementID must stay false.
        Tap(task.ATelements[0].ElementContent);
        Assert.Equal("0/3", task.GetTaskCountInfo());
        Assert.False(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void TheThreeArrowsTurnedHomeOpenTheBoxAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_LFHP_FHGZ>();
        // the left arrow turns itself and the middle one, the middle all three, the right the middle and itself
        int[] taps = { 4, 2, 3 };
        // With the rule in the comment above, the left arrow turns 4 + 2 = 6 times, the middle one
        // 4 + 2 + 3 = 9 times and the right one 2 + 3 = 5 times.
        for (int a = 0; a < 3; a++)
            for (int n = 0; n < taps[a]; n++) Tap(task.jian[a].GetComponent<ElementContent>(), 0.05f);
        // Assert.Equal compares Vector3 with Equals, so the right arrow's local position must
        // match jianPath_2[0] exactly, not just within the tolerance of Unity's ==.
        Assert.Equal(task.jianPath_2[0].localPosition, task.jian[2].localPosition);
        StandIn.Run(1.2f);
        Assert.True(task.box[1].gameObject.activeSelf);
        Tap(task.finishElement.ElementContent, 1);
        // Souvenir 11 of the city is the one this box task is expected to set.
        Assert.True(SouvenirsOf(City)[11]);
        NoErrors();
    }

    [Fact]
    public void ThreeJumpsTimedWhileTheNeedleIsLeftOfTheMarkCrossTheRiverAndShowTheReward()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_FHD_FHGZ>();
        // The first trigger tap is followed by a 3.1 s wait. After it, the parent of zhizhen must
        // be active before the jump taps start.
        Tap(task.triggerEle.ElementContent, 3.1f);
        Assert.True(task.zhizhen.parent.gameObject.activeSelf);
        // There are three jump taps, 0.45 s apart. The test name ties success to the needle being
        // left of the mark at each tap.
        for (int i = 0; i < 3; i++) Tap(task.triggerEle.ElementContent, 0.45f);
        Assert.True(task.finishElement.MainObj.activeSelf);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[2]);
        NoErrors();
    }

    [Fact]
    public void AJumpTimedLateFallsIntoTheRiverAndGivingUpFailsTheTask()
    {
        EnterCity(City);
        var task = Get<AT_TaskBase_FHD_FHGZ>();
        // This run matches the passing one except that the first tap waits 4.5 s instead of 3.1 s.
        // The second tap then makes zhedang_zhuzi[0] show and hides the needle's parent.
        Tap(task.triggerEle.ElementContent, 4.5f);
        Tap(task.triggerEle.ElementContent, 2.5f);
        Assert.True(task.zhedang_zhuzi[0].activeSelf);
        Assert.False(task.zhizhen.parent.gameObject.activeSelf);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(0.5f);
        // Closing GameAgainTC gives the task up rather than retrying it; triggerEle is then
        // expected to be hidden.
        Get<GameAgainTC>().Z_BtnClick_CLoseWindow();
        StandIn.Run(0.5f);
        Assert.False(task.triggerEle.gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>Poses the five tourists (the second and fourth with hands raised) and walks the cat to its second place.</summary>
    static void Pose(AT_IssueTask_YKZ_FHGZ task)
    {
        for (int i = 0; i < 5; i++)
        {
            // The odd youke of pair i being inactive counts as raised. For example, i = 1 reads
            // youke[3]: if it is active, raised is false but i is odd, so elementContents[1] is
            // tapped.
            bool raised = !task.youke[2 * i + 1].activeSelf;
            if (raised != (i % 2 == 1)) Tap(task.elementContents[i], 0.05f);
        }
        // Taps the cat at most 6 times until its position equals maomaoTranPos[0]. The cap ends
        // the loop even if that place is never reached. One more tap follows below.
        for (int n = 0; n < 6 && task.maomao.position != task.maomaoTranPos[0].position; n++) Tap(task.maomao.GetComponent<ChatElement>().ElementContent, 0.05f);
        Tap(task.maomao.GetComponent<ChatElement>().ElementContent, 0.05f);
    }

    [Fact]
    public void TheTouristsPosedAndTheCatInPlaceMakeThePhotoThatCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YKZ_FHGZ>();
        Take(task);
        Pose(task);
        Tap(task.paopao.GetComponent<ElementContent>());
        Assert.False(task.elementContents[0].gameObject.activeSelf);
        CollectReward(task, City, 1);
        NoErrors();
    }

    [Fact]
    public void APhotoWithTheCatElsewhereFailsAndARetryLetsThePhotoBeTakenAgain()
    {
        EnterCity(City);
        var task = Get<AT_IssueTask_YKZ_FHGZ>();
        Take(task);
        Pose(task);
        // One cat tap after Pose is the only difference from the passing photo, and the photo
        // below is expected to fail because of it.
        Tap(task.maomao.GetComponent<ChatElement>().ElementContent, 0.05f);
        Tap(task.paopao.GetComponent<ElementContent>(), 2.5f);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(0.5f);
        // The ad button of GameAgainTC is the retry path; paopao must be shown again afterwards so
        // that a second photo can be taken.
        Get<GameAgainTC>().Z_Btnclick_ClickAD();
        StandIn.Run(1);
        Assert.True(task.paopao.gameObject.activeSelf);
        // Four more cat taps come before the second photo, which this test expects to succeed
        // because elementContents[0] is hidden afterwards.
        for (int n = 0; n < 4; n++) Tap(task.maomao.GetComponent<ChatElement>().ElementContent, 0.05f);
        Tap(task.paopao.GetComponent<ElementContent>());
        Assert.False(task.elementContents[0].gameObject.activeSelf);
        NoErrors();
    }
}
