/*
 * Runs a full game start through Launch and checks the result through the active scene, the log
 * lines StandIn records, on-screen UI text and the config and save singletons. The first test
 * checks the order of the startup steps by comparing the positions of their log lines. Other tests
 * first set up the content folder or the GAME_CONTENT_DIR variable, or move DataConfig.json aside
 * for one launch. The last test changes the save, quits, restarts, launches again and reads the
 * same fields back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start: launch scene, content check, localization and config, then the hall; and the save across starts.</summary>
public class LaunchTests : GameTest
{
    /// <summary>
    /// Gives the index of the first log line containing part, or -1 when no line does.
    /// </summary>
    static int IndexOf(string part) => StandIn.Log.ToList().FindIndex(l => l.Contains(part));

    [Fact]
    public void LaunchLoadsLocalizationThenConfigThenTheHall()
    {
        Launch();
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        // Each step is found by a fragment of its log line and must appear in this order.
        int check = IndexOf("开始监测资源"), loc = IndexOf("loaded LocalLizationData"), cfg = IndexOf("loaded DataConfig"), hall = IndexOf("loading scene Hall");
        // A -1 anywhere fails the chain, because check must be at least 0 and each later index
        // must exceed the one before: 2, 5, 9, 12 passes, but 2, -1, 9, 12 does not. On failure
        // the whole log is the message.
        Assert.True(check >= 0 && check < loc && loc < cfg && cfg < hall, string.Join("\n", StandIn.Log));
        // A value read from the loaded config shows that the config was actually parsed, not just
        // logged.
        Assert.Equal("DH", MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>()._mapCfgs[0]._mapName);
        NoErrors();
    }

    [Fact]
    public void NewerContentIsDownloadedWithProgressBeforeTheGameStarts()
    {
        // A catalog version of 2 makes the content newer than the local copy, which leads to the
        // download prompt.
        File.WriteAllText(Path.Combine(ContentDir, "catalog.json"), "{\"version\":2}");
        Directory.CreateDirectory(Path.Combine(ContentDir, "Local"));
        // Three 1000-byte bundles make 3000 bytes. 3000 / 1024 rounds to 2.93, the figure the
        // prompt text is expected to contain.
        for (int i = 0; i < 3; i++) File.WriteAllBytes(Path.Combine(ContentDir, "Local", $"bundle{i}"), new byte[1000]);
        Launch(1);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Contains("2.93", Find("MessageBox/txt_Content").GetComponent<UnityEngine.UI.Text>().text);
        Click("MessageBox/btn_Ok", 2);
        // The last bundle must end up under the save directory's cache/Local folder after the
        // download.
        Assert.True(File.Exists(Path.Combine(SaveDir, "cache", "Local", "bundle2")));
        // A log line starting with 0.3 is the partial progress value expected during the download.
        Assert.Contains(StandIn.Log, l => l.StartsWith("0.3"));
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnUnreachableContentServerOffersRetry()
    {
        // The content directory points to a folder that does not exist yet, so the first content
        // check cannot reach it.
        System.Environment.SetEnvironmentVariable("GAME_CONTENT_DIR", Path.Combine(SaveDir, "missing"));
        Launch(1);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal("重试", Find("MessageBox/btn_Ok/txt_Label").GetComponent<UnityEngine.UI.Text>().text);
        // Creating the folder before pressing the button lets the second attempt succeed and go on
        // to the Hall.
        Directory.CreateDirectory(Path.Combine(SaveDir, "missing"));
        Click("MessageBox/btn_Ok", 2);
        Assert.Equal("Hall", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AMissingConfigKeyTakesTheFailureBranch()
    {
        string file = Path.Combine(System.AppContext.BaseDirectory, "Data", "DataConfig.json");
        // The file is moved aside only for this launch, so that the config key cannot be found.
        File.Move(file, file + ".off");
        try
        {
            Launch(1);
        }
        finally
        {
            // The finally block puts the file back even if Launch throws, so later tests still
            // load the config.
            File.Move(file + ".off", file);
        }
        // The failure branch must log an error that names DataConfig and must leave the map config
        // unset.
        Assert.Contains(StandIn.Errors, e => e.Contains("DataConfig"));
        Assert.Null(MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>());
    }

    [Fact]
    public void WhatThePlayerChangedIsThereAfterARestart()
    {
        Launch();
        // The changes touch gold, player stats and the hall's unlocked cities, so each part of the
        // save is checked after the restart.
        MonoSingleton<HallRoomService>.Instance.ChangeGold(1234);
        var save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        save.PlayerDataAsset.PhysicalStrengthCount = 3;
        save.HallDataAsset.AlreadyUnlockCitysIDs.Add(1);
        // Quit comes before Restart so that the changed save is written before the second launch
        // reads it.
        StandIn.Quit();

        Restart();
        Launch();
        save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        Assert.Equal(1234, save.PlayerDataAsset.GoldCount);
        Assert.Equal(3, save.PlayerDataAsset.PhysicalStrengthCount);
        Assert.Contains(1, save.HallDataAsset.AlreadyUnlockCitysIDs);
    }
}
