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

    /// <summary>The privacy consent of the launch scene, hidden until opened: the terms in a scroll view, the
    /// hint that flashes while they are unread, the confirm and decline buttons.</summary>
    static PrivacyTC Privacy()
    {
        PrivacyTC privacy = Ui<PrivacyTC>("PrivacyTC", Ui("PrivacyCanvas", null, typeof(Canvas)).transform);
        privacy.zhezhao = Ui("zhezhao", privacy.transform, typeof(Image));
        privacy.main = Ui("main", privacy.transform);
        privacy.scrollRect = Ui<ScrollRect>("scroll", privacy.main.transform);
        ((RectTransform)privacy.scrollRect.transform).sizeDelta = new Vector2(800, 1000);
        privacy.scrollRect.horizontal = false;
        privacy.scrollRect.content = Ui<RectTransform>("content", privacy.scrollRect.transform);
        privacy.scrollRect.content.sizeDelta = new Vector2(800, 4000);
        Txt("txt_Terms", privacy.scrollRect.content, "隐私政策");
        privacy.group = Ui<CanvasGroup>("hint", privacy.main.transform);
        privacy.rect = (RectTransform)privacy.group.transform;
        Txt("txt", privacy.rect, "请阅读至底部");
        Btn("btn_Sure", privacy.main.transform).onClick.AddListener(privacy.Z_BtnCLick_Sure);
        Btn("btn_Back", privacy.main.transform).onClick.AddListener(privacy.Z_BtnClick_Back);
        privacy.zhezhao.SetActive(false);
        privacy.main.SetActive(false);
        return privacy;
    }

    /// <summary>The launch scene: game config and info, the privacy consent, the resource check and the updater that enters the hall.</summary>
    static void Launch()
    {
        Camera();
        GameObject config = Add("GameConfig", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(GameInfo), typeof(GameConfig));
        Add("StatisticsMgr", config.transform, typeof(StatisticsMgr));
        GameInfoCheck info = Add("GameInfoCheck", null, typeof(GameInfoCheck)).GetComponent<GameInfoCheck>();
        info.privacyTC = Privacy();
        GameObject check = Add("AssetUpdateCheck", null, typeof(NetworkMonitor), typeof(AssetUpdateCheck));
        GameObject updater = Add("AssetUpdater", check.transform, typeof(AssetUpdater));
        Set(updater.GetComponent<AssetUpdater>(), "gameScene", GuideAndFirstScene());
    }
}
