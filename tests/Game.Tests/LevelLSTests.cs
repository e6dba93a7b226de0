/*
 * Plays LS's achievement tasks: each test enters the city, takes the task with Take, opens its
 * entry or taps its elements, plays or skips, and collects the souvenir, ending with NoErrors.
 * Failing moves go through FailThenByButtons with a retry, and play goes on in the same pop-up.
 * One test toggles AdSdk.AdNetwork.CloseEarly to show that the skip needs an ad watched to the
 * end. Slow states are waited for by polling StandIn, mostly with capped loops, so a state that
 * never comes ends in a failed assertion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>LS (city 17): its achievement tasks and mini-game pop-ups, each from its task in the level.</summary>
public class LevelLSTests : LevelPlayTest
{
    const int City = 17;
    [Fact]
    public void FXSB_TheCodeOpensTheLockAndCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_FoXiangShouBan>();
        Take(task, 1.5f);
        Tap(task.entry);
        TC_Game0_FXSB_LS tc = task.tc_comp;
        Assert.True(tc.main.activeInHierarchy);
        // Each lock button is pressed code[i] times; after its eight presses the fourth button
        // reads 8.
        int[] code = { 5, 4, 1, 8 };
        for (int i = 0; i < 4; i++)
            for (int n = 0; n < code[i]; n++) Press(tc.pwd_btns[i], 0);
        Assert.Equal("8", tc.pwd_btns[3].transform.GetChild(0).GetComponent<Text>().text);
        StandIn.Run(4);
        Assert.False(tc.main.activeInHierarchy);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void FXSB_TheSkipOpensTheLockAfterAWatchedAdOnly()
    {
        EnterCity(City);
        var task = Get<AT_Issue_FoXiangShouBan>();
        Take(task, 1.5f);
        Tap(task.entry);
        TC_Game0_FXSB_LS tc = task.tc_comp;
        // With the ad closed early, the skip gives no success pop-up.
        AdSdk.AdNetwork.CloseEarly = true;
        Click("TC_Game0_FXSB_LS/main/btn_Skip", 1);
        Assert.Null(StandIn.Find("ChallangeSucTC(Clone)/mainObj"));
        AdSdk.AdNetwork.CloseEarly = false;
        Click("TC_Game0_FXSB_LS/main/btn_Skip", 4);
        // The full ad skip sets the lock to the same code the other test enters.
        Assert.Equal("5418", string.Concat(tc.pwd_btns.Select(b => b.transform.GetChild(0).GetComponent<Text>().text)));
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void YST_ThingsOfTheirWeightMakeAHundredAndCompleteTheTaskATooHeavyOneFailsToRetry()
    {
        EnterCity(City);
        var task = Get<AT_Issue_YouSuTong>();
        Take(task, 1.5f);
        Tap(task.entry);
        TC_Game2_YST_LS tc = task.tc_comp;
        Assert.True(tc.main.activeInHierarchy);
        // Item 8 on the scale reads 30, and putting it in the bucket fails the task.
        Press(tc.content.GetChild(8), 0.05f);
        Press(tc.electronicScale, 0.05f);
        Assert.Equal("30", tc.electronicScale.transform.GetChild(0).GetComponent<Text>().text);
        Press(tc.bucket, 0.7f);
        FailThenByButtons(retry: true);
        // Items 0 to 7 go one by one from scale to bucket; each is taken from child i.
        for (int i = 0; i < 8; i++)
        {
            Press(tc.content.GetChild(i), 0.05f);
            Press(tc.bucket, 0.7f);
        }
        StandIn.Run(1);
        // The close button is pressed, and main is still expected to be active afterwards.
        Press(tc.obj_Close.GetComponent<Button>(), 0.5f);
        Assert.True(tc.main.activeInHierarchy);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void ZX_AStopOffTheMarkFailsToRetryAndAStopOnItOnEachFloorCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_ZangXiang>();
        Take(task, 1.5f);
        Tap(task.entrys[0]);
        TC_Game1_ZX_LS tc = task.tc_comp;
        Assert.True(tc.main.activeInHierarchy);
        Press(tc.start_btn, 0.3f);
        // The label shows floor 1.
        Assert.Equal("文本1708" + 1 + "文本1709", tc.text.text);
        while (tc.collider_comp.isShow) StandIn.Run(1 / 30f);
        Press(tc.stop_btn, 0.05f);
        FailThenByButtons(retry: true);
        Assert.True(tc.stop_btn.gameObject.activeSelf);
        for (int floor = 0; floor < 3; floor++)
        {
            // the pointer's tip over the mark
            for (int f = 0; f < 150 && !tc.collider_comp.isShow; f++) StandIn.Run(1 / 30f);
            Press(tc.stop_btn, 0.05f);
            // The next button moves on to the following floor.
            Press(tc.next_btn, 0.05f);
        }
        StandIn.Run(6);  // the success notice, then the goods shown for two seconds
        Assert.False(tc.main.activeInHierarchy);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void ZX_TheSkipByAdCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_ZangXiang>();
        Take(task, 1.5f);
        Tap(task.entrys[0]);
        Click("TC_Game1_ZX_LS/main/btn_Skip", 6);
        Assert.False(task.tc_comp.main.activeInHierarchy);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void WZJQ_TheTwoRightAnswersTheMoneyAndTheLaughsEndTheStoryAndThePoliceGiveTheReward()
    {
        EnterCity(City);
        var task = Get<AT_Issue_WuZeiJinQi>();
        TC_Game3_WZJQ_LS tc = task.tc_comp;
        Take(task, 1.5f);
        // the entry takes a tap once the train has stopped at it
        for (int n = 0; n < 40 && !task.entry.Box2D.enabled; n++) StandIn.Run(1);
        Tap(task.entry);
        Assert.True(tc.main.activeInHierarchy);
        Tap(tc.nishu.ElementContent);
        var first = tc.tcs[0].GetComponent<Game3_TC1_LS>();
        // Answer 0 is wrong: the first question closes and the fail flow follows. Answer 3 passes
        // after the retry.
        Press(first.select_btns[0], 0.05f);
        Assert.False(first.gameObject.activeSelf);
        FailThenByButtons(retry: true);
        Tap(tc.nishu.ElementContent);
        Press(first.select_btns[3], 3.5f);
        var second = tc.tcs[1].GetComponent<Game3_TC2_LS>();
        Assert.True(second.gameObject.activeSelf);
        Press(second.select_btns[2], 0.05f);
        // Up to 80 s for jiefei2's second child; the screen dump is shown if the wait fails.
        for (int n = 0; n < 80 && !tc.jiefei2.transform.GetChild(1).gameObject.activeSelf; n++) StandIn.Run(1);
        Assert.True(tc.jiefei2.transform.GetChild(1).gameObject.activeSelf, StandIn.Screen());
        Press(tc.money, 0.05f);
        // the three last lines, then everyone laughs (a bubble each)
        for (int n = 0; n < 40 && System.Text.RegularExpressions.Regex.Matches(StandIn.Screen(), "NormalChatModel").Count < tc.allPeopel.Length; n++) StandIn.Run(0.5f);
        for (int i = 0; i < tc.allPeopel.Length; i++) Tap(tc.allPeopel[i].ElementContent, 0.1f);
        // The trigger moves to the police, whose finish element gives the reward checked through
        // SouvenirsOf.
        for (int n = 0; n < 30 && task.triggerEle != tc.police; n++) StandIn.Run(1);
        StandIn.Run(1);
        Assert.Same(tc.police, task.triggerEle);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(City)[task.achievementID]);
        NoErrors();
    }

    [Fact]
    public void GaWuHe_WordsSwappedBackToTheirPlacesCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_GaWuHe>();
        Take(task, 1.5f);
        // the scene lays the words out in order, going up
        float[] places = task.words.Select(w => w.transform.localPosition.y).OrderBy(y => y).ToArray();
        for (int i = 0; i < task.words.Count; i++)
        {
            if (task.words[i].transform.localPosition.y == places[i]) continue;
            // The word now sitting at word i's target height.
            ElementContent there = task.words.First(w => w.transform.localPosition.y == places[i]);
            Tap(task.words[i], 0.1f);
            // Selecting word i shows the sprite named selectSPs plus i; the next tap swaps the
            // two.
            Assert.Equal("selectSPs" + i, task.words[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Tap(there, 0.1f);
        }
        StandIn.Run(1);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void SheXiang_TheBubbleCountsBothKindsAndAllEightCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_SheXiang>();
        Take(task, 1.5f);
        for (int i = 0; i < 6; i++) Tap(task.ATelements[i].ElementContent, 0.1f);
        // Line breaks are removed so the counts match even when the text wraps.
        string bubble = Find("ATTriggerChatModel(Clone)/main/img_di/txt_content").GetComponent<Text>().text.Replace("\n", "");
        // After six finds, the two kinds read 5/5 and 1/3.
        Assert.Contains("5/5", bubble);
        Assert.Contains("1/3", bubble);
        for (int i = 6; i < 8; i++) Tap(task.ATelements[i].ElementContent, 0.1f);
        StandIn.Run(1);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void TianZhu_EachLightTappedShowsTheNextAndTheLastCompletesTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_TianZhu>();
        ElementContent[] lights = task.lights.ToArray();
        Assert.All(lights, l => Assert.False(l.gameObject.activeSelf));
        Take(task, 1.5f);
        for (int n = 0; n < lights.Length; n++)
        {
            // Exactly one light is visible at each step; tapping it shows the next, and the list
            // empties at the end.
            Assert.Single(lights, l => l.gameObject.activeSelf);
            Tap(lights.First(l => l.gameObject.activeSelf), 0.1f);
        }
        Assert.Empty(task.lights);
        StandIn.Run(1);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void ZhuoMaDao_OnlyTheNextVerseCountsAndAllInOrderCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_ZhuoMaDao>();
        Take(task, 1.5f);
        // Verse 1 tapped out of turn leaves the count at 0; verse 0 tapped twice counts once.
        Tap(task.ATelements[1].ElementContent, 0.2f);
        Assert.Equal("0/3", Find("PassCollectBox/items/item0/main/obj_JMModel/txt_Count").GetComponent<Text>().text);
        Tap(task.ATelements[0].ElementContent, 0.2f);
        Tap(task.ATelements[0].ElementContent, 0.2f);
        Assert.Equal("1/3", Find("PassCollectBox/items/item0/main/obj_JMModel/txt_Count").GetComponent<Text>().text);
        Tap(task.ATelements[1].ElementContent, 0.2f);
        Tap(task.ATelements[2].ElementContent, 4);
        CollectSouvenir(task, City);
        NoErrors();
    }

    [Fact]
    public void ZhaNangPuLu_FoundThingsVanishWhereTheyAreAndAllCompleteTheTask()
    {
        EnterCity(City);
        var task = Get<AT_Issue_ZhaNangPuLu>();
        Take(task, 1.5f);
        foreach (AT_TaskItem item in task.ATelements)
        {
            Tap(item.ElementContent, 0.1f);
            // Each item is hidden right after its tap.
            Assert.False(item.gameObject.activeSelf);
        }
        StandIn.Run(1);
        CollectSouvenir(task, City);
        NoErrors();
    }
}
