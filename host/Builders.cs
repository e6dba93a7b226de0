using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene and prefab builders: what the game's scene and prefab files would hold, placed with
/// the game's own classes. Serialized fields a builder leaves unset are filled by the stand-in
/// engine (a blank child named after the field, or the scene's instance of a game class).
/// </summary>
public static partial class Builders
{
    public static void Register()
    {
        StandIn.Scenes[LevelNameDic.LevleNameDictionary[-2]] = Launch;
        RegisterHall();
        RegisterLevels();
        RegisterGuide();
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

    /// <summary>A UI object (RectTransform) with the given components.</summary>
    static GameObject Ui(string name, Transform parent, params Type[] components) =>
        Add(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

    static T Ui<T>(string name, Transform parent) where T : Component => Ui(name, parent, typeof(T)).GetComponent<T>();

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Ui<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button with an image and its label as first child.</summary>
    static Button Btn(string name, Transform parent, string label = "")
    {
        GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
        Txt("txt", go.transform, label);
        return go.GetComponent<Button>();
    }

    static void Camera()
    {
        GameObject cam = Add("Main Camera", null, typeof(Camera), typeof(TouchInputController), typeof(MobileTouchCamera), typeof(TouchElementContentController));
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
        Set(updater.GetComponent<AssetUpdater>(), "gameScene", GuideAndFirstScene());
    }
}
