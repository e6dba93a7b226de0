using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>MELSATOR's bead task (AT_Issue_LJJLH_HK.cs), played from the level entered from the hall.</summary>
public class LevelMELSATORBeadTests : GameTest
{
    const int City = 16;

    static void Tap(Component c, float seconds = 1)
    {
        Assert.True(StandIn.Tap(c.gameObject), c.name + " took no tap");
        StandIn.Run(seconds);
    }

    static string SlotCount => Find("PassCollectBox/items/item0/main/obj_JMModel/txt_Count").GetComponent<Text>().text;

    [Fact]
    public void NineBeadsOfDistinctTypesAreStrungAndCompleteTheTask()
    {
        EnterCity(City);
        var task = Object.FindObjectOfType<AT_Issue_LJJLH_MELSATOR>();
        Tap(task.triggerEle, 3);
        for (int i = 0; i < 9; i++) Tap(task.ATelements[i], 0.3f);
        Assert.All(Enumerable.Range(0, 9), i => Assert.True(task.bead_parent.GetChild(i).gameObject.activeSelf));
        StandIn.Run(2);
        Click("SucTellTC(Clone)/zhezhao", 2);
        Tap(task.finishElement);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void ABeadOfATypeAlreadyStrungFailsTheTaskRetriedAnewThenGivenUp()
    {
        EnterCity(City);
        var task = Object.FindObjectOfType<AT_Issue_LJJLH_MELSATOR>();
        Tap(task.triggerEle, 3);
        Tap(task.ATelements[0], 0.3f);
        Tap(task.ATelements[9], 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Ad", 1);
        Assert.False(task.bead_parent.GetChild(0).gameObject.activeSelf);
        Assert.Equal("0/9", SlotCount);

        Tap(task.ATelements[9], 0.3f);
        Tap(task.ATelements[0], 2.5f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click("GameAgainTC(Clone)/main/obj_Close", 1.5f);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        NoErrors();
    }
}
