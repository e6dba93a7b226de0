/*
 * Exercises achievement tasks and their mini-game panels by entering a numbered city, looking up
 * task and panel objects in the scene, and driving them with the base class's Tap, Press and Click
 * helpers. Results are checked against the item slot text, the screen dump from StandIn, the saved
 * level and player data, and the panel's active state. Every test ends with NoErrors.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shared flow of achievement tasks and mini-game pop-ups, on tasks and panels of the levels.</summary>
public class TaskFlowTests : LevelPlayTest
{
    [Fact]
    public void ATaskIsTakenCountsItsItemsAndItsSouvenirIsCollectedWithItsGold()
    {
        EnterCity(24);
        SZ_AT14 task = Object.FindObjectOfType<SZ_AT14>();
        // This element is tapped before the task is taken, and the 0/3 after the trigger shows
        // that it was not counted.
        Tap(task.ATelements[0], 1);
        Tap(task.triggerEle, 1);
        Assert.Equal("0/3", SlotCount);
        // Tapping the same element twice only moves the count to 1/3, so a repeated tap counts
        // once.
        Tap(task.ATelements[0], 1);
        Tap(task.ATelements[0], 1);
        Assert.Equal("1/3", SlotCount);
        Tap(task.ATelements[1], 1);
        // The success window must not appear until all three items are collected.
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Tap(task.ATelements[2], 1);

        // Gold is read before collecting, so the later check sees exactly one souvenir cost added.
        int gold = Save.PlayerDataAsset.GoldCount;
        Click("SucTellTC(Clone)/zhezhao", 1);
        Tap(task.finishElement, 1);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(24).SouvenirIsGet[14]);
        // The souvenir table is indexed as city times 15 plus slot, for example 24 * 15 + 14 =
        // 374.
        Assert.Equal(gold + MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[24 * 15 + 14].souvenirCost, Save.PlayerDataAsset.GoldCount);
        NoErrors();
    }

    [Fact]
    public void WithThreeTasksUnderWayAFourthIsRefusedWithTheCharactersBusyLine()
    {
        EnterCity(24);
        SZ_AT14 task = Object.FindObjectOfType<SZ_AT14>();
        // Every other task that has a trigger is started, so three tasks are under way before this
        // one is tapped.
        foreach (AT_IssueTask other in Object.FindObjectsOfType<AT_IssueTask>().Where(t => t != task && t.triggerEle != null))
            StandIn.Tap(other.triggerEle.gameObject);
        StandIn.Run(5);
        Assert.DoesNotContain("NormalChatModel", StandIn.Screen());
        Assert.Equal(3, Regex.Matches(StandIn.Screen(), "obj_JMModel").Count);

        // The refused fourth trigger adds no model and shows no souvenir. The screen text has
        // literal \n sequences removed so that a wrapped limit line still matches.
        Tap(task.triggerEle, 0.5f);
        Assert.Equal(3, Regex.Matches(StandIn.Screen(), "obj_JMModel").Count);
        Assert.DoesNotContain("SZ_sou_14", StandIn.Screen());
        Assert.Contains(Object.FindObjectOfType<ATBaseMananger>().triggerLimitStrs, line => StandIn.Screen().Replace("\\n", "").Contains(line));
        NoErrors();
    }

    [Fact]
    public void APanelFailsToRetryOrGiveUpAndItsRightAnswerCompletesTheTask()
    {
        EnterCity(16);
        AT_Issue_PHTMX_MELSATOR task = Object.FindObjectOfType<AT_Issue_PHTMX_MELSATOR>();
        TC_Game1_HESHEN_MELSATOR panel = Object.FindObjectOfType<TC_Game1_HESHEN_MELSATOR>();
        Tap(task.triggerEle, 1);
        Assert.True(panel.main.activeInHierarchy);

        // Choice 0 is expected to fail here, which the fail window closed next confirms.
        Press(panel.choose_btns[0], 3);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        // Closing the retry offer gives up: the panel closes, no reward item appears, and the
        // trigger's mark stays active.
        Click("GameAgainTC(Clone)/main/obj_Close", 1.5f);
        Assert.False(panel.main.activeInHierarchy);
        Assert.Null(StandIn.Find("PassCollectBox/items/item0/main/obj_JMModel"));
        Assert.True(task.triggerEle.WMark.gameObject.activeInHierarchy);

        EnterCity(16);
        task = Object.FindObjectOfType<AT_Issue_PHTMX_MELSATOR>();
        panel = Object.FindObjectOfType<TC_Game1_HESHEN_MELSATOR>();
        Tap(task.triggerEle, 1);
        Press(panel.choose_btns[0], 3);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        // Retrying through the ad button keeps the panel open, and success appears only once
        // rightIdx is pressed.
        Click("GameAgainTC(Clone)/main/obj_Ad");
        Assert.Null(StandIn.Find("SucTellTC(Clone)/main"));
        Press(panel.choose_btns[panel.rightIdx], 4);
        Find("SucTellTC(Clone)/main");
        Assert.False(panel.main.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void APanelIsSolvedByAWatchedAdButNotByOneClosedEarly()
    {
        EnterCity(13);
        AT_IssueTask_YLYMP_SH task = Object.FindObjectOfType<AT_IssueTask_YLYMP_SH>();
        TC_Game0_YLYMP_SH panel = Object.FindObjectOfType<TC_Game0_YLYMP_SH>();
        Tap(task.triggerEle, 4);
        Assert.True(panel.main.activeInHierarchy);
        // With CloseEarly set, skipping leaves the panel open; clearing it lets the next skip
        // solve it.
        AdSdk.AdNetwork.CloseEarly = true;
        Click("TC_Game0_YLYMP_SH/main/btn_Skip", 1);
        Assert.True(panel.main.activeInHierarchy);
        AdSdk.AdNetwork.CloseEarly = false;
        Click("TC_Game0_YLYMP_SH/main/btn_Skip", 1);
        Assert.False(panel.main.activeInHierarchy);
        Find("SucTellTC(Clone)/main");
        NoErrors();
    }
}
