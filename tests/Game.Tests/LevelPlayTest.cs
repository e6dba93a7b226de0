using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level's tasks as a player does: take, find, fail, collect (shared by the Level*Tests files).</summary>
public abstract class LevelPlayTest : GameTest
{
    protected static T Get<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static T Task<T>() where T : AT_TaskBase => (T)Object.FindObjectOfType<ATBaseMananger>().baseItems.First(t => t is T);

    protected static AT_TaskBase TaskNamed(string name) => Object.FindObjectOfType<ATBaseMananger>().baseItems.First(t => t != null && t.GetType().Name == name);

    /// <summary>The city's souvenirs as got in the save.</summary>
    protected static bool[] SouvenirsOf(int city) => Save.LevelDataAsset.GetLevelDataForID(city).SouvenirIsGet.ToArray();

    /// <summary>The task slot's count of items found ("found/all").</summary>
    protected static string SlotCount => Find("PassCollectBox/items/item0/main/obj_JMModel/txt_Count").GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>The character's chat bubble, its lines joined.</summary>
    protected static string Bubble => string.Concat(Find("ATTriggerChatModel(Clone)/main/img_di/txt_content").GetComponent<UnityEngine.UI.Text>().text.Split('\n'));

    protected static void Tap(Component c, float seconds = 0.5f)
    {
        Assert.True(StandIn.Tap(c.gameObject), c.name + " could not be tapped");
        StandIn.Run(seconds);
    }

    protected static void Press(Component c) => Assert.True(StandIn.Click(c.gameObject), c.name + " took no click");

    protected static void Press(Component c, float seconds)
    {
        Press(c);
        StandIn.Run(seconds);
    }

    /// <summary>Takes the task from its character.</summary>
    protected static void Take(AT_IssueTask task, float seconds = 1) => Tap(task.triggerEle.ElementContent, seconds);

    /// <summary>Taps each of the task's items in turn.</summary>
    protected static void FindAll(AT_TaskBase task)
    {
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent);
    }

    protected static bool Achieving(AT_TaskBase task) => MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GetIsAchieving(task.achievementID);

    /// <summary>The success notice closes (when up), the reward (beside the character, or where the task ended) is taken: the souvenir is in the save.</summary>
    protected void Collect(AT_TaskBase task, int city)
    {
        StandIn.Run(1.5f);
        SucTellTC suc = Get<SucTellTC>();
        if (suc != null && suc.main.activeSelf) suc.CloseWindow();
        StandIn.Run(1.5f);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(task.GetAchieveIsFinish());
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(city).SouvenirIsGet[task.achievementID]);
    }

    /// <summary>
    /// After a task is done: the success pop-up ends (after the given wait), the "done" window closes (as its button does),
    /// the reward waits beside the character and is tapped; its souvenir is then got in the save.
    /// </summary>
    protected static void CollectReward(AT_IssueTask task, int city, float wait = 4)
    {
        StandIn.Run(wait);
        Get<SucTellTC>().CloseWindow();
        StandIn.Run(1);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(city)[task.achievementID], task.name + "'s souvenir is not got");
    }

    /// <summary>Closes the task-complete notice by its backdrop and takes the reward (its element, or the part given): the souvenir is in the save.</summary>
    protected static void CollectSouvenir(AT_TaskBase task, int city, float seconds = 1, Component reward = null)
    {
        Click("SucTellTC(Clone)/zhezhao", seconds);
        Tap(reward ?? task.finishElement.ElementContent, 1);
        Assert.True(SouvenirsOf(city)[task.achievementID]);
    }

    /// <summary>After the task's last step: the success notice comes up (2 s), closes by its backdrop and the reward element is tapped.</summary>
    protected static void CollectFromNotice(AT_TaskBase task, int city)
    {
        StandIn.Run(2);
        CollectSouvenir(task, city, 2, task.finishElement);
    }

    /// <summary>Takes the task (if it has a character), finds all its items and collects the souvenir.</summary>
    protected void PlayToSouvenir(int city, string name)
    {
        EnterCity(city);
        AT_TaskBase task = TaskNamed(name);
        if (task is AT_IssueTask issue) Take(issue);
        FindAll(task);
        StandIn.Run(2);
        Collect(task, city);
        NoErrors();
    }

    /// <summary>
    /// Enters the city, takes the named task from its character, taps each of its items' content (waiting findSeconds after each)
    /// and collects the souvenir: by the "done" window after the given wait (CollectReward), or with none given by the notice's backdrop (CollectSouvenir).
    /// </summary>
    protected void FindAllToSouvenir(int city, string taskClass, float takeSeconds, float findSeconds, float? doneWindowAfter)
    {
        EnterCity(city);
        var task = Object.FindObjectsOfType<AT_IssueTask>().Single(t => t.GetType().Name == taskClass);
        Take(task, takeSeconds);
        foreach (AT_TaskItem item in task.ATelements) Tap(item.ElementContent, findSeconds);
        if (doneWindowAfter is float wait) CollectReward(task, city, wait);
        else
        {
            StandIn.Run(3);
            CollectSouvenir(task, city);
        }
        NoErrors();
    }

    /// <summary>Enters the city, taps the named task's character (if it has one) and each of its items, and takes the reward: the souvenir is in the save.</summary>
    protected void ItemsFoundToSouvenir(int city, string name)
    {
        EnterCity(city);
        AT_TaskBase task = Object.FindObjectsOfType<AT_TaskBase>().Single(t => t.GetType().Name == name);
        if (task is AT_IssueTask issue) Tap(issue.triggerEle, 3);
        foreach (AT_TaskItem item in task.ATelements) Tap(item, 0.5f);
        StandIn.Run(4);
        CollectSouvenir(task, city, 1, task.finishElement);
        NoErrors();
    }

    /// <summary>The fail notice closes (after its 2 s), then the retry prompt: retry by ad or give up.</summary>
    protected static void FailThen(bool retry)
    {
        StandIn.Run(2.5f);
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(0.5f);
        if (retry) Get<GameAgainTC>().Z_Btnclick_ClickAD();
        else Get<GameAgainTC>().Z_BtnClick_CLoseWindow();
        StandIn.Run(1);
    }

    /// <summary>Closes the fail pop-up and answers the try-again one by their buttons: by ad (retry) or by closing (give up).</summary>
    protected static void FailThenByButtons(bool retry)
    {
        StandIn.Run(2.1f);
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose", 1);
        Click(retry ? "GameAgainTC(Clone)/main/obj_Ad" : "GameAgainTC(Clone)/main/obj_Close", 1.5f);
    }

    /// <summary>With the fail pop-up up: closes it by its button and answers the try-again one by ad (retry, 1 s on) or by closing (give up, 1.5 s on).</summary>
    protected static void CloseFailThen(bool retry)
    {
        Click("ChallangeFailTC(Clone)/mainObj/obj_ClickClose");
        Click(retry ? "GameAgainTC(Clone)/main/obj_Ad" : "GameAgainTC(Clone)/main/obj_Close", retry ? 1 : 1.5f);
    }

    /// <summary>The open pop-up's skip button, the ad watched: the pop-up closes as solved (4 s on).</summary>
    protected static void SkipByAd(BaseGamePanel panel)
    {
        Click(panel.name + "/main/btn_Skip", 4);
        Assert.False(panel.main.activeInHierarchy);
    }

    /// <summary>The time-out pop-up's offer of more time is turned down (closed).</summary>
    protected static void TimeOutGivenUp(float seconds = 1)
    {
        Get<FailIsAddTimeTC>().Z_BtnClick_CloseWindow();
        StandIn.Run(seconds);
    }

    /// <summary>Closes the fail pop-up as its close prompt does.</summary>
    protected static void CloseFail(float seconds = 0.6f)
    {
        Get<ChallangeFailTC>().CloseWindw();
        StandIn.Run(seconds);
    }
}
