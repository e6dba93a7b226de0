/*
 * Builds the hall scene, the cheat test scene and the hall's pop-up windows from code, and records
 * each one by name in StandIn's scene and prefab registries. RegisterHall only stores builder
 * delegates, so nothing is built until an entry is used. Hall and Tips then look prefabs up by the
 * same string keys, so each key they ask for must match a registered name exactly. Window<T> gives
 * every hall window the same frame: a disabled canvas and raycaster, a main child and a back
 * button. A per-window callback then fills in its parts, and a default animation is added last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The hall scene, its windows and the tips prefabs.</summary>
public static partial class Builders
{
    /// <summary>
    /// Sizes the hall's sprite sets per city: 25 × 8 = 200 specialty sprites (0 to 199), 25 × 15 =
    /// 375 souvenir sprites, and 26 city pictures (city_0 to city_25).
    /// </summary>
    const int Cities = 25;

    /// <summary>
    /// Scenes are stored as method groups and prefabs as lambdas, so each is built only when its
    /// entry is invoked. The key -1 of LevleNameDictionary names the hall scene.
    /// </summary>
    static void RegisterHall()
    {
        StandIn.Scenes[LevelNameDic.LevleNameDictionary[-1]] = Hall;
        StandIn.Scenes[LevelNameDic.LevleNameDictionary[(int)TranslationLevelState.ToCheatGameScene]] = CheatScene;
        StandIn.Prefabs["TipsCanvas"] = () => Ui("TipsCanvas", null, typeof(Canvas));
        StandIn.Prefabs["TipsFc"] = TipsFc;
        StandIn.Prefabs["VipIntroduceWindow"] = () => Ui("VipIntroduceWindow", null, typeof(VipIntroduceWindow));
        StandIn.Prefabs["VipTipsWindow"] = () => Ui("VipTipsWindow", null, typeof(VipTipsWindow));
        // Builds an unparented card, the same shape as the first card Hall places in the scroll
        // content, and hands back its GameObject.
        StandIn.Prefabs["CityCard"] = () => CityCard(null).gameObject;
        RegisterEconomy();
        StandIn.Prefabs["TipsWindow"] = () => Window<TipsWindow>("TipsWindow", (w, main) =>
        {
            w._cancleBtnGameObject = Btn("btn_Cancel", main);
            w._confirmButtonGameObject = Btn("btn_Confirm", main);
        });
        // This build sets _windowAni itself, so the fallback in Window<T> sees a non-null
        // animation and adds no HallWindowAni.
        StandIn.Prefabs["TipsPopUpsWindow"] = () => Window<TipsPopUpsWindow>("TipsPopUpsWindow", (w, main) =>
        {
            w._infoContent = Txt("_infoContent", main);
            // The animation component sits on the window root, but it animates main and fades it
            // through a CanvasGroup added to main.
            TipsPopUpsWindowAni ani = w.gameObject.AddComponent<TipsPopUpsWindowAni>();
            ani._mainTransform = main;
            ani._cavasGroup = main.gameObject.AddComponent<CanvasGroup>();
            w._windowAni = ani;
        });
        StandIn.Prefabs["LevelChooseWindow"] = () => Window<LevelChooseWindow>("LevelChooseWindow", LevelChoose);
        StandIn.Prefabs["GetRewardWindow"] = () => Window<GetRewardWindow>("GetRewardWindow", (w, main) =>
        {
            w._getRewardButton = Btn("_getRewardButton", main);
            w._goldVlaueText = Txt("_goldVlaueText", main);
            w._spValueText = Txt("_spValueText", main);
            w._recuritmentText = Txt("_recuritmentText", main);
        });
    }

    /// <summary>The test scene that the settings window's cheat button loads: the cheat panel, whose buttons call its
    /// Z methods of the same names; its input fields and toggles are the fill step's.</summary>
    static void CheatScene()
    {
        Camera();
        Tips();
        Cheat cheat = Ui<Cheat>("Cheat", Ui("CheatCanvas", null, typeof(Canvas)).transform);
        // GetMethods with no flags returns only public methods, and the filter keeps those
        // declared on Cheat itself whose names start with Z. Each match gets a button of the same
        // name. CreateDelegate binds the method to this cheat instance as a UnityAction, so each
        // matched method must take no parameters and return void, or the delegate creation throws.
        foreach (var m in typeof(Cheat).GetMethods().Where(m => m.DeclaringType == typeof(Cheat) && m.Name.StartsWith("Z")))
            Btn(m.Name, cheat.transform).onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), cheat, m));
    }

    /// <summary>The tips manager that every scene with toasts holds, with its prefabs.</summary>
    static void Tips()
    {
        // The manager's four prefab fields are filled from the keys that RegisterHall stores.
        TipsMgr tips = Add("TipsMgr", null, typeof(TipsMgr)).GetComponent<TipsMgr>();
        tips.tipsCanvasPref = StandIn.Prefab("TipsCanvas");
        tips.tipsFcPref = StandIn.Prefab("TipsFc");
        tips.vipIntroduceWindowPref = StandIn.Prefab("VipIntroduceWindow");
        tips.vipTipsWindowPref = StandIn.Prefab("VipTipsWindow");
    }

    static GameObject TipsFc()
    {
        // Builds the hierarchy TipsFc/main/img/txt: the service sits on the root, the CanvasGroup
        // on main, and the text under the image.
        GameObject root = Ui("TipsFc", null, typeof(TipsFcService));
        GameObject main = Ui("main", root.transform, typeof(CanvasGroup));
        GameObject img = Ui("img", main.transform, typeof(Image));
        Txt("txt", img.transform);
        return root;
    }

    /// <summary>A hall window: a canvas (off until opened), its window class, main, a back button, and the plain window animation unless the build gives another.</summary>
    static GameObject Window<T>(string name, Action<T, Transform> build, Transform parent = null) where T : HallWindowBase
    {
        GameObject root = Ui(name, parent, typeof(Canvas), typeof(GraphicRaycaster));
        // The canvas and raycaster start disabled, so the window is neither drawn nor hit-tested
        // until something turns them on.
        root.GetComponent<Canvas>().enabled = false;
        root.GetComponent<GraphicRaycaster>().enabled = false;
        T window = root.AddComponent<T>();
        window._mainObj = Ui("main", root.transform);
        // Each list holds only the root's canvas and raycaster; the parts added later get no
        // entries here.
        window._AllCanvas = new List<Canvas> { root.GetComponent<Canvas>() };
        window._AllCRaycasters = new List<GraphicRaycaster> { root.GetComponent<GraphicRaycaster>() };
        window._btnBack = Btn("btn_Back", window._mainObj.transform);
        // The callback runs after main and the back button exist, so it can hang its parts on main
        // and override any field set so far.
        build?.Invoke(window, window._mainObj.transform);
        // The fallback runs after the callback, so a window whose build sets its own animation
        // keeps it. For example, TipsWindow ends up with a HallWindowAni, while TipsPopUpsWindow
        // keeps its TipsPopUpsWindowAni.
        if (window._windowAni == null) window._windowAni = root.AddComponent<HallWindowAni>();
        return root;
    }

    /// <summary>The stage preview: title, 8 specialty and 15 souvenir tiles with their info cards, the enter button, the warehouse prompt.</summary>
    static void LevelChoose(LevelChooseWindow w, Transform main)
    {
        w._titleName = Txt("_titleName", main);
        w._footInfo = Txt("_footInfo", main);
        // Stored as a fixed value of 10 on every preview window built here.
        w._wareHourseThreshold = 10;
        // Builds tiles special0 to special7, each with its picture named target directly on the
        // tile.
        w.specialItem = Enumerable.Range(0, 8).Select(i => Tile<LevelChoose_SpecialCollectItem>("special" + i, main, "target")).ToList();
        // Builds tiles souvenir0 to souvenir14, each with its picture named target inside a
        // kuangdi frame.
        w.souvenirItem = Enumerable.Range(0, 15).Select(i => Tile<LevelChoose_SouvenirItem>("souvenir" + i, main, "kuangdi/target")).ToList();
        Btn("btn_Enter", main).onClick.AddListener(w.BtnClick_EnterGame);

        CollectInfoTC_Hall info = Ui<CollectInfoTC_Hall>("CollectInfoTC_Hall", main);
        info.main = Ui("main", info.transform);
        // The specialty info card starts with its main hidden, while the souvenir card below is
        // left active.
        info.main.SetActive(false);
        info.txt_Title = Txt("txt_Title", info.main.transform);
        info.txt_SpeDes = Txt("txt_SpeDes", info.main.transform);
        info.obj_Close = Btn("obj_Close", info.main.transform).gameObject;
        info.obj_Close.GetComponent<Button>().onClick.AddListener(info.Z_BtnClick_CLoseWindow);
        w.infoWindow = info;

        SouInfoTC_Hall sou = Ui<SouInfoTC_Hall>("SouInfoTC_Hall", main);
        sou.main = Ui("main", sou.transform);
        sou.txt_SouName = Txt("txt_SouName", sou.main.transform);
        sou.txt_Des = Txt("txt_Des", sou.main.transform);
        sou.txt_State = Txt("txt_State", sou.main.transform);
        sou.txt_GoldCount = Txt("txt_GoldCount", sou.main.transform);
        sou.obj_Close = Btn("obj_Close", sou.main.transform).gameObject;
        sou.obj_Close.GetComponent<Button>().onClick.AddListener(sou.Z_BtnClick_CLoseWindow);
        w.souWindow = sou;

        // The no-space prompt is itself a hall window nested under this window's main, so it also
        // starts with its canvas and raycaster off.
        GameObject noSpace = Window<LevelChoose_WarehourseNoSpace>("WarehourseNoSpace", (n, m) =>
        {
            n._selectToggle = Ui<Toggle>("_selectToggle", m);
            n._buttonComfirm = Btn("_buttonComfirm", m);
            n._buttonGotoLevel = Btn("_buttonGotoLevel", m);
        }, main);
        w._levelChooseWarehourseNoSpace = noSpace.GetComponent<LevelChoose_WarehourseNoSpace>();
    }

    /// <summary>A preview tile: its picture at the given path, the got mark, its button and title.</summary>
    static T Tile<T>(string name, Transform parent, string target) where T : LevelChoose_BaseItem
    {
        GameObject tile = Ui(name, parent);
        // Only the first and last segments of the path are used. For example, "kuangdi/target"
        // gives tile/kuangdi/target and "target" gives tile/target, while a deeper path would lose
        // its middle segments.
        Transform frame = target.Contains('/') ? Ui(target.Split('/')[0], tile.transform).transform : tile.transform;
        Ui<Image>(target.Split('/').Last(), frame);
        Ui("AlreadyGot", tile.transform).SetActive(false);
        Btn("btn", tile.transform);
        Txt("txt_title", tile.transform);
        // The component is added after all the children exist.
        return tile.AddComponent<T>();
    }

    /// <summary>A city card of the choose area: lock, unlock and not-open panels, exploration box and download bar.</summary>
    static LevleModuelService CityCard(Transform parent)
    {
        GameObject root = Ui("CityCard", parent);
        // Three sibling panels hold the card's states: the unlock prompt's fields live under the
        // lock panel, and the explore and reward parts live under the unlock panel.
        GameObject locked = Ui("_lockObj", root.transform);
        GameObject unlocked = Ui("_unLockObj", root.transform);
        GameObject notOpen = Ui("_noOpenObj", root.transform);
        LevleModuelService card = root.AddComponent<LevleModuelService>();
        card._lockObj = locked; card._unLockObj = unlocked; card._noOpenObj = notOpen;
        card._mainBgLock = Ui<Image>("_mainBgLock", locked.transform);
        card._unlockTitleName = Txt("_unlockTitleName", locked.transform);
        card._unlocktitleCityName = Txt("_unlocktitleCityName", locked.transform);
        card._unlockButton = Btn("_unlockButton", locked.transform);
        card._unlockButton1 = Btn("_unlockButton1", locked.transform);
        card._unlockConst = Txt("_unlockConst", locked.transform);
        card._unlockImg = Ui("_unlockImg", locked.transform);
        card._unlockImageValue = Txt("_unlockImageValue", card._unlockImg.transform);
        card._zhehzao = Ui("_zhehzao", locked.transform);
        card._mainBg = Ui<Image>("_mainBg", unlocked.transform);
        card._titleName = Txt("_titleName", unlocked.transform);
        card._titleCityName = Txt("_titleCityName", unlocked.transform);
        card._clickButton = Btn("_clickButton", unlocked.transform);
        card._explorVlaue = Ui<Image>("_explorVlaue", unlocked.transform);
        card._explorratio = Txt("_explorratio", unlocked.transform);
        // Builds three boxes (box0 to box2), three box infos and two purchasing states, named by
        // index.
        card._boxSatate = Enumerable.Range(0, 3).Select(i => Ui("box" + i, unlocked.transform)).ToList();
        card._boxInfoState = Enumerable.Range(0, 3).Select(i => Ui("boxInfo" + i, unlocked.transform)).ToList();
        card._openPurchasingState = Enumerable.Range(0, 2).Select(i => Ui("purchasing" + i, unlocked.transform)).ToList();
        // Stored as a fixed value of 300 on every card.
        card._maxValueOpenPurchasing = 300;
        card._getRewardButton = Btn("_getRewardButton", unlocked.transform);
        card._getRewardButtonclose = Btn("_getRewardButtonclose", unlocked.transform);
        // guide nodes the hall names when its guides reach the card (reward box, invite on the lock)
        Node(card._getRewardButton.transform, GuideNavNodeName.None, NewGuideType.UiGuide);
        Node(locked.transform, GuideNavNodeName.None, NewGuideType.UiGuide);
        LevleAssetDownLoader loader = Ui<LevleAssetDownLoader>("_DownLoader", root.transform);
        loader._downLoadSliderObj = Ui("_downLoadSliderObj", loader.transform);
        loader._downLoadSlider = Ui<Image>("_downLoadSlider", loader._downLoadSliderObj.transform);
        // The download bar starts hidden.
        loader._downLoadSliderObj.SetActive(false);
        // The loader and the card reference each other, and the loader sits under the card root
        // rather than under a state panel.
        loader._module = card;
        card._DownLoader = loader;
        card._downloadBg = Ui<Image>("_downloadBg", loader.transform);
        return card;
    }

    /// <summary>The hall: choose area with the city cards, economy area, player area, window builder, sprites and tips.</summary>
    static void Hall()
    {
        // Runs first so that the main camera is in place when the scroll view later reads
        // Camera.main and fetches its touch components.
        Camera();
        Tips();
        GameObject canvas = Ui("HallCanvas", null, typeof(Canvas), typeof(HallCanvasSize));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);

        HallRoomBuilder builder = Ui<HallRoomBuilder>("HallRoomBuilder", canvas.transform);
        builder._orderWindowPref = StandIn.Prefab("OrderWindow");
        builder._purchasingWindowPref = StandIn.Prefab("PurchasingWindow");
        builder._recruitmentWindowPref = StandIn.Prefab("RecruitmentWindow");
        builder._wareHourseWindowPref = StandIn.Prefab("WareHourseWindow");
        builder._tipsWindowPref = StandIn.Prefab("TipsWindow");
        builder._tipsPopUpsWindowPref = StandIn.Prefab("TipsPopUpsWindow");
        builder._levelChooseWindowPref = StandIn.Prefab("LevelChooseWindow");
        builder._rewardWindowPref = StandIn.Prefab("GetRewardWindow");
        builder._dailySignInWindowPref = StandIn.Prefab("DailyGetWindow");
        builder._dailySignInWindowVipPref = StandIn.Prefab("DailyGetWindow_Vip");

        HallRoomSprite sprites = Add("HallRoomSprite", null, typeof(HallRoomSprite)).GetComponent<HallRoomSprite>();
        // Builds sprite names 0_t_160 to 199_t_160. The same atlas object is the first entry of
        // _Atlases and the only entry of atlas_Specialty.
        var specialty = StandIn.Atlas("Altas_Specialty", Enumerable.Range(0, Cities * 8).Select(i => i + "_t_160"));
        sprites._Atlases = new List<UnityEngine.U2D.SpriteAtlas>
        {
            specialty,
            StandIn.Atlas("Altas_Staff", Enumerable.Range(0, 10).Select(i => i + "_staff")),
            StandIn.Atlas("Altas_OrderHead", Enumerable.Range(0, 10).Select(i => i + "_head")),
            StandIn.Atlas("Altas_SouHead", Enumerable.Range(1, Cities * 15).Select(i => i + "_souhead")),
        };
        sprites.souvenirAtlas = new List<UnityEngine.U2D.SpriteAtlas> { StandIn.Atlas("Altas_Souvenir", Enumerable.Range(0, Cities * 15).Select(i => i + "_sou")) };
        sprites.atlas_Specialty = new[] { specialty };
        // Loads 26 sprites, city_0 to city_25. Resources.Load gives null for a name with no asset,
        // so the list keeps one entry per city index either way.
        Set(sprites, "_cityBigSprites", Enumerable.Range(0, Cities + 1).Select(i => Resources.Load<Sprite>("city_" + i)).ToList());

        GameObject hall = Ui("HallRoom", canvas.transform);
        HallRoomService service = hall.AddComponent<HallRoomService>();
        HallRoomAni ani = hall.AddComponent<HallRoomAni>();
        ani._time = 0.3f;
        ani._HallcavasRectTransform = (RectTransform)canvas.transform;
        service._HallRoomSprite = sprites;

        // choose area: a scroll view whose content holds the city cards in city order
        service._chooseAreaCanvas = Ui<Canvas>("_chooseAreaCanvas", hall.transform);
        ani._chooseLevlesArea = (RectTransform)service._chooseAreaCanvas.transform;
        ChooseLevelsService choose = Ui<ChooseLevelsService>("ChooseLevels", service._chooseAreaCanvas.transform);
        ChooseLevelSvrollViewHelper helper = choose.gameObject.AddComponent<ChooseLevelSvrollViewHelper>();
        DUIScrollRect scroll = Ui<DUIScrollRect>("CityScroll", choose.transform);
        scroll.content = Ui<RectTransform>("content", scroll.transform);
        scroll.cam = UnityEngine.Camera.main;
        scroll.mobileTouchCamera = scroll.cam.GetComponent<MobileTouchCamera>();
        scroll.touchInputController = scroll.cam.GetComponent<TouchInputController>();
        helper._ScrollRect = scroll;
        helper._Choose = choose;
        helper._canvasRactrna = (RectTransform)canvas.transform;
        // Fixes the helper's card height at 400 and the padding at 20.
        helper._levelModuleheight = 400;
        helper._spadding = 20;
        helper._cloudAni = Ui<ChooseLevelCloudAni>("_cloudAni", choose.transform);
        choose._LevelSvrollViewHelper = helper;
        choose._moudleParentTrna = scroll.content;
        // Only the first card is built in place; the service's card template is taken from the
        // registered CityCard prefab.
        choose._firstModule = CityCard(scroll.content);
        choose._cityModuleObj = StandIn.Prefab("CityCard").GetComponent<LevleModuelService>();
        service._ChooseLevelsService = choose;

        // economy area: its four entry buttons are its first children, in this order
        service._economicAreaCanvas = Ui<Canvas>("_economicAreaCanvas", hall.transform);
        ani._economicArea = (RectTransform)service._economicAreaCanvas.transform;
        GameObject economy = Ui("EconomicArea", service._economicAreaCanvas.transform);
        // The Order, WareHouse and Purchasing buttons get guide nodes, while Recruitment gets
        // none.
        Node(Btn("btn_Order", economy.transform).transform, GuideNavNodeName.HALL_ORDER, NewGuideType.UiGuide);
        Btn("btn_Recruitment", economy.transform);
        Node(Btn("btn_WareHouse", economy.transform).transform, GuideNavNodeName.HALL_WAREHOUSE, NewGuideType.UiGuide);
        Node(Btn("btn_Purchasing", economy.transform).transform, GuideNavNodeName.HALL_DAIGOU, NewGuideType.UiGuide);
        service._EconomicAreaService = economy.AddComponent<EconomicAreaService>();

        service._playerAreaCanvas = Ui<Canvas>("_playerAreaCanvas", hall.transform);
        service._PlayerInfoService = Ui<PlayerInfoService>("PlayerInfo", service._playerAreaCanvas.transform);
        service._btn_EnterChooseArea = Btn("_btn_EnterChooseArea", service._playerAreaCanvas.transform);
        Node(service._btn_EnterChooseArea.transform, GuideNavNodeName.HALL_SWITCH_CHOOSE, NewGuideType.UiGuide);
        service._btn_EnterEconomicArea = Btn("_btn_EnterEconomicArea", service._playerAreaCanvas.transform);
        service._HallRoomDargHelper = Ui<HallRoomDargHelper>("_HallRoomDargHelper", hall.transform);

        // the settings window, and the player area's button that opens it
        SettingWindow setting = Window<SettingWindow>("SettingWindow", (w, main) =>
        {
            Parts(w, main, "_volumeSlider", "_soundSlider", "_gameVersion", "_playerID", "_cotyPlayerIDButton", "_didButton", "_didinfoGroup",
                "_InputField", "_RedemptionCodeButton", "privacyBtn", "_quitGameButton");
            // This call reads _didinfoGroup, so it depends on the Parts call above having filled
            // that field.
            Parts(w, w._didinfoGroup.transform, "_didInfo");
            w.group = Ui<ToggleGroup>("group", main);
            // Builds toggle0 and toggle1 in the order of the labels, joins both to the group, and
            // gives each a txt child with its label.
            w.toggles = new[] { "简体中文", "English" }.Select((label, i) =>
            {
                Toggle t = Ui<Toggle>("toggle" + i, w.group.transform);
                t.group = w.group;
                Txt("txt", t.transform, label);
                return t;
            }).ToArray();
            Btn("btn_CheatGame", main).onClick.AddListener(w.Z_EnterCheatGame);
        }, canvas.transform).GetComponent<SettingWindow>();
        // The opening button is on the player area, outside the window, so it works while the
        // window's canvas is still disabled.
        Btn("btn_Setting", service._playerAreaCanvas.transform).onClick.AddListener(setting.BtnCLick_OpenWindow);

        // Built last, so both roots follow HallRoom and SettingWindow among the canvas's children,
        // and Unity UI draws later siblings on top.
        builder._normalWindowRoot = Ui<RectTransform>("WindowRoot", canvas.transform);
        builder._adaptWindowRoot = Ui<RectTransform>("AdaptWindowRoot", canvas.transform);
    }
}
