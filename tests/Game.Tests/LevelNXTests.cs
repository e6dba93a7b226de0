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

    /// <summary>Takes the task from its character.</summary>
    static void Take(AT_IssueTask task, float seconds = 1.5f) => Tap(task.triggerEle.ElementContent, seconds);

    /// <summary>Closes the task-complete notice and takes the reward beside the character.</summary>
    static void Collect(AT_TaskBase task)
    {
        Click("SucTellTC(Clone)/zhezhao", 1);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(Souvenirs[task.achievementID]);
    }

    [Fact]
    public void KZYHQ_EachItemOnItsOwnDeskCompletesTheTaskAndTheSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_KZYHQ_NX>();
        Take(task);
        Tap(task.elementContent);
        Assert.True(task.tC_Game2_KZYHQ_NX.main.activeInHierarchy);
        for (int i = 0; i < 6; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.1f);
            Press(task.desks[i], 0.1f);
            Assert.True(task.ATItemObj_Down[i * 6 + i].activeSelf);
        }
        StandIn.Run(4);
        Assert.False(task.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);
        Collect(task);
        Assert.True(task.tC_Game2_KZYHQ_NX.obj_Close.activeSelf);
        NoErrors();
    }

    [Fact]
    public void KZYHQ_TwoItemsOnEachOthersDesksFailTheTask()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_KZYHQ_NX>();
        Take(task);
        Tap(task.elementContent);
        for (int i = 0; i < 6; i++)
        {
            Tap(task.ATelements[i].ElementContent, 0.1f);
            Press(task.desks[i < 2 ? 1 - i : i], 0.1f);
        }
        StandIn.Run(2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1.5f);
        Assert.True(task.triggerEle.WMark.activeInHierarchy);
        Assert.False(Souvenirs[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void ZXSL_TheHoopFromThePopUpAndTheBoxCompleteTheTaskWhosePopUpStaysUntilTheSouvenirIsCollected()
    {
        EnterCity(City);
        var task = Of<AT_IssueTask_ZXSL_NX>();
        TC_Game0_ZXSL_NX panel = task.tC_Game0_ZXSL_NX;
        Take(task);
        Tap(task.elementContent);
        Assert.True(panel.main.activeInHierarchy);
        Tap(task.ATelements[0].ElementContent, 1);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Equal("文本1621", Find("TipsFc(Clone)/main/img/txt").GetComponent<Text>().text);
        Tap(task.elementContent);
        Tap(task.ATelements[1].ElementContent, 4);
        Assert.True(panel.main.activeInHierarchy);
        Assert.False(panel.obj_Close.activeSelf);
        Collect(task);
        Assert.True(panel.obj_Close.activeSelf);
        NoErrors();
    }

    /// <summary>Tasks played by taking them and finding their things one after another (what each does per find aside).</summary>
    [Theory]
    [InlineData("AT_IssueTask_DJJB_NX")]
    [InlineData("AT_IssueTask_HLPY_NX")]
    [InlineData("AT_IssueTask_HNZ_NX")]
    [InlineData("AT_IssueTask_JXYRG_NX")]
    [InlineData("AT_IssueTask_LSD_NX")]
    [InlineData("AT_IssueTask_MXDB_NX")]
    [InlineData("AT_IssueTask_YXLP_NX")]
    [InlineData("AT_IssueTask_YZGQJ_NX")]
    public void ATaskTakenAndItsThingsFoundIsCompletedAndItsSouvenirCollected(string taskName)
    {
        EnterCity(City);
        var task = Object.FindObjectsOfType<AT_IssueTask>().First(t => t.GetType().Name == taskName);
        Take(task);
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, 1.2f);
        StandIn.Run(3);
        Collect(task);
        NoErrors();
    }
}
