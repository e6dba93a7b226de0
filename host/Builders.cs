using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scene and prefab builders: what the game's scene and prefab files would hold, placed with
/// the game's own classes. Fields a builder does not set are filled by the stand-in engine.
/// </summary>
public static class Builders
{
    public static void Register()
    {
        StandIn.Scenes[LevelNameDic.LevleNameDictionary[-2]] = Launch;
    }

    /// <summary>Sets a serialized field, public or private, as a scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Add(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static void Camera()
    {
        GameObject cam = Add("Main Camera", null, typeof(Camera), typeof(TouchInputController), typeof(MobileTouchCamera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Add("EventSystem", null, typeof(EventSystem));
    }

    /// <summary>The launch scene: game config and info, the resource check and the updater that enters the hall.</summary>
    static void Launch()
    {
        Camera();
        GameObject config = Add("GameConfig", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(GameInfo), typeof(GameConfig));
        Add("StatisticsMgr", config.transform, typeof(StatisticsMgr));
        Add("GameInfoCheck", null, typeof(GameInfoCheck));
        GameObject check = Add("AssetUpdateCheck", null, typeof(NetworkMonitor), typeof(AssetUpdateCheck));
        GameObject updater = Add("AssetUpdater", check.transform, typeof(AssetUpdater));
        Set(updater.GetComponent<AssetUpdater>(), "gameScene", LevelNameDic.LevleNameDictionary[-1]);
    }
}
