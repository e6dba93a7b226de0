using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The new-player guide: the tutorial scene on a new save, guide steps, and the hall's and first level's guides.</summary>
public class GuideTests : GameTest
{
    static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;
    static NewGuideDataAsset Flags => Save.NewGuideDataAsset;

    /// <summary>The host's start: the build with the guide.</summary>
    public GuideTests() => Builders.NewPlayerGuide = true;

    void NewStart()
    {
        Restart();
        Builders.NewPlayerGuide = true;
    }

    /// <summary>The text of the guide step on screen, null when none shows.</summary>
    static string GuideText() => StandIn.Find("guideUI/contentBox/txt_Content")?.GetComponent<Text>().text;

    static void Tap(string name, float seconds = 0.5f)
    {
        Assert.True(StandIn.Tap(Find(name)), name + " took no tap");
        StandIn.Run(seconds);
    }

    [Fact]
    public void Explore()
    {
        Launch();
        Assert.Equal("NewGuide", SceneManager.GetActiveScene().name);
        Assert.Equal("这是一座新的城市，先四处看看吧。", GuideText());
        Click("guideUI");
        Click("guideUI");
        StandIn.Run(1);
        Click("guideUI");
        Assert.Null(GuideText());
        Tap("left_entry");
        Assert.NotNull(GuideText());
        Click("guideUI");
        Click("Game0_JiNian1_TC/main/trigger_btn");
        Click("Game0_JiNian1_TC/main/pro_btns0");
        Click("Game0_JiNian1_TC/main/pro_btns2");
        Console.WriteLine(GuideText());
        Click("guideUI");
        Console.WriteLine(GuideText());
        Console.WriteLine(Save.PlayerDataAsset.GoldCount);
        Click("guideUI");
        Tap("right_entry");
        Console.WriteLine(GuideText());
        Click("guideUI");
        Click("Game1_JiNian2_TC/main/trigger_btn", 4.5f);
        Click("Game1_JiNian2_TC/main/turn_btns0", 4.5f);
        Click("Game1_JiNian2_TC/main/turn_btns1", 3.5f);
        Click("Game1_JiNian2_TC/main/turn_btns2", 9f);
        Console.WriteLine(GuideText());
        Click("guideUI");
        Console.WriteLine(GuideText());
        Click("guideUI");
        Console.WriteLine(GuideText());
        Click("go_DH_btn", 2);
        Console.WriteLine(SceneManager.GetActiveScene().name);
        Console.WriteLine(GuideText());
        Console.WriteLine(string.Join("\n", StandIn.Errors));
        NoErrors();
    }
}
