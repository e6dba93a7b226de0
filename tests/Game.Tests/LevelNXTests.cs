using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>NX (city 5): its achievement tasks and mini-game pop-ups, each from its task in the level.</summary>
public class LevelNXTests : GameTest
{
    const int City = 5;
    static T Of<T>() where T : Object => Object.FindObjectOfType<T>();
    static bool[] Souvenirs => Save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet.ToArray();

    static void Tap(Component c, float seconds = 0.5f)
    {
        Assert.True(StandIn.Tap(c.gameObject), c.name + " took no tap");
        StandIn.Run(seconds);
    }

    static void Press(Component c, float seconds = 0.05f)
    {
        Assert.True(StandIn.Click(c.gameObject), c.name + " took no click");
        StandIn.Run(seconds);
    }

    [Fact]
    public void KZYHQ_ItemsOnTheirOwnDesksCompleteTheTaskAndTheSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_KZYHQ_NX>();
        Tap(task.triggerEle.ElementContent, 1.5f);
        Tap(task.elementContent, 0.5f);
        Assert.True(task.tC_Game2_KZYHQ_NX.main.activeInHierarchy);
        for (int i = 0; i < 6; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.1f);
            Press(task.desks[i], 0.1f);
        }
        StandIn.Run(4);
        System.IO.File.WriteAllText("/tmp/lv12-dbg/out.txt", StandIn.Screen() + string.Join("\n", StandIn.Errors) + "\n" + string.Join("\n", Souvenirs));
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(Souvenirs[task.achievementID]);
        NoErrors();
    }
}
