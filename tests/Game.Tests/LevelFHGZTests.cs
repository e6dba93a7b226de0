using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>FHGZ (city 20): the blood-duck dish, where a wrong duck fails the task.</summary>
public class LevelFHGZTests : GameTest
{
    const int City = 20;
    static T Of<T>() where T : Object => Object.FindObjectOfType<T>();
    static bool[] Souvenirs => Save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet.ToArray();

    static void Tap(Component c, float seconds = 0.5f)
    {
        Assert.True(StandIn.Tap(c.gameObject), c.name + " took no tap");
        StandIn.Run(seconds);
    }

    static void Take(AT_IssueTask task) => Tap(task.triggerEle.ElementContent, 1);

    [Fact]
    public void TheRightDuckRiceAndChiliCompleteTheDishAndItsSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_XBY_FHGZ>();
        Take(task);
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 0.3f);
        Tap(task.yazi[0].ElementContent);
        Assert.True(task.yazi[0].gameObject.activeSelf);
        StandIn.Run(1);
        Of<SucTellTC>().CloseWindow();
        StandIn.Run(1);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(Souvenirs[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void AWrongDuckTakenFirstFailsTheTask()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_XBY_FHGZ>();
        Take(task);
        Tap(task.yazi[1].ElementContent, 2.7f);
        Assert.False(task.yazi[1].gameObject.activeSelf);
        Assert.False(task.ATelements[1].gameObject.activeSelf);
        Of<ChallangeFailTC>().CloseWindw();
        StandIn.Run(1);
        Tap(task.ATelements[0].ElementContent);
        Assert.Equal("0/3", task.GetTaskCountInfo());
        Assert.False(Souvenirs[task.achievementID]);
        NoErrors();
    }
}
