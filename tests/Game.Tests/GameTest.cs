using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: an empty engine, the game's statics as at start,
/// its own save folder and content-server folder, and the host's builders registered.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected string ContentDir => Path.Combine(SaveDir, "server");

    protected GameTest()
    {
        Directory.CreateDirectory(ContentDir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
        Environment.SetEnvironmentVariable("GAME_CONTENT_DIR", ContentDir);
        Restart();
        PlayerPrefs.SetInt("privacy", 1);  // consent given, as after a first start (SettingsTests plays the first start)
    }

    /// <summary>A new start of the program on the same save folder.</summary>
    protected void Restart()
    {
        StandIn.Reset();
        StandIn.Quiet = true;
        UnityEngine.Random.InitState(1);  // the same draws on every run, so a test never depends on luck
        ResetStatics();
        Builders.Register();
    }

    /// <summary>Starts the game as the host does and runs until the hall (or the given time).</summary>
    protected void Launch(float seconds = 2)
    {
        SceneManager.LoadScene(LevelNameDic.LevleNameDictionary[-2]);
        StandIn.Run(seconds);
    }

    protected static LocalSaveStruct Save => MonoSingleton<DataManager>.Instance.localSaveStruct;

    /// <summary>Starts once, changes the save, and starts again on it.</summary>
    protected void LaunchWith(Action<LocalSaveStruct> change)
    {
        Launch();
        change(Save);
        StandIn.Quit();
        Restart();
        Launch();
    }

    /// <summary>Starts, unlocks the city (and changes the save as given), starts again and enters the city from its card and preview.</summary>
    protected void EnterCity(int city, Action<LocalSaveStruct> change = null)
    {
        LaunchWith(s =>
        {
            if (!s.HallDataAsset.AlreadyUnlockCitysIDs.Contains(city)) s.HallDataAsset.AlreadyUnlockCitysIDs.Add(city);
            change?.Invoke(s);
        });
        Assert.True(StandIn.Click(MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices[city]._clickButton.gameObject));
        StandIn.Run(1);
        Click("LevelChooseWindow(Clone)/main/btn_Enter", 2);
        Assert.Equal(LevelNameDic.LevleNameDictionary[city], SceneManager.GetActiveScene().name);
    }

    protected static GameObject Find(string nameOrPath) =>
        StandIn.Find(nameOrPath) ?? throw new Xunit.Sdk.XunitException($"no active '{nameOrPath}' on screen:\n{StandIn.Screen()}");

    protected static void Click(string nameOrPath, float seconds = 0.5f)
    {
        Assert.True(StandIn.Click(Find(nameOrPath)), nameOrPath + " took no click");
        StandIn.Run(seconds);
    }

    protected static void NoErrors() => Assert.True(StandIn.Errors.Count == 0, string.Join("\n", StandIn.Errors));

    static Dictionary<FieldInfo, object> startValues;

    /// <summary>Static fields of the game's classes back to their start values, as in a new process.</summary>
    static void ResetStatics()
    {
        if (startValues == null)
        {
            var types = typeof(HCUtils).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            foreach (var t in types.ToList())
                for (var b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.Assembly == typeof(HCUtils).Assembly && !types.Contains(b)) types.Add(b);
            startValues = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral).ToDictionary(f => f, f => Copy(f.GetValue(null)));
        }
        foreach (var (f, v) in startValues)
        {
            if (!f.IsInitOnly) f.SetValue(null, Copy(v));
            else if (f.GetValue(null) is IList list && !list.IsFixedSize) { list.Clear(); foreach (var x in (IList)v) list.Add(x); }
            else if (f.GetValue(null) is IDictionary dic) { dic.Clear(); foreach (DictionaryEntry x in (IDictionary)v) dic.Add(x.Key, x.Value); }
        }
    }

    static object Copy(object v) => v is Array a ? a.Clone() : (v is IList || v is IDictionary) ? Activator.CreateInstance(v.GetType(), v) : v;

    public void Dispose()
    {
        StandIn.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
