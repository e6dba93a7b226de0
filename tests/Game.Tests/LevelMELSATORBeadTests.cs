/*
 * Plays city 16's bead task through the shared LevelPlayTest helpers. The character is tapped to
 * take the task, then beads are tapped by their index in ATelements. One test strings nine beads
 * and collects the souvenir from the success notice. The other strings beads 0 and 9, fails,
 * retries, then taps them in reverse order and gives up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>MELSATOR's bead task (AT_Issue_LJJLH_HK.cs), played from the level entered from the hall.</summary>
public class LevelMELSATORBeadTests : LevelPlayTest
{
    const int City = 16;

    [Fact]
    public void NineBeadsOfDistinctTypesAreStrungAndCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_LJJLH_MELSATOR>();
        Tap(task.triggerEle, 3);
        for (int i = 0; i < 9; i++) Tap(task.ATelements[i], 0.3f);
        Assert.All(Enumerable.Range(0, 9), i => Assert.True(task.bead_parent.GetChild(i).gameObject.activeSelf));
        CollectFromNotice(task, City);
        NoErrors();
    }

    [Fact]
    public void ABeadOfATypeAlreadyStrungFailsTheTaskRetriedAnewThenGivenUp()
    {
        EnterCity(City);
        var task = Get<AT_Issue_LJJLH_MELSATOR>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 0.3f);
        // The 2.5 s wait lets the fail pop-up come up before CloseFailThen clicks its close
        // button.
        Tap(task.ATelements[9], 2.5f);
        CloseFailThen(retry: true);
        Assert.False(task.bead_parent.GetChild(0).gameObject.activeSelf);
        Assert.Equal("0/9", SlotCount);

        Tap(task.ATelements[9], 0.3f);
        Tap(task.ATelements[0], 2.5f);
        CloseFailThen(retry: false);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }
}
