using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The economy windows of the hall: orders, purchasing, recruitment, warehouse and daily sign-in,
/// with the item prefabs they instantiate. Only what the windows' code looks up is placed; the
/// fill step gives every other serialized field its blank child.
/// </summary>
public static partial class Builders
{
    const int StaffHeads = 10;       // the staff atlas of the hall: one figure prefab per head
    const int CityGoods = 8;         // specialties a city can have (the specialty atlas holds 8 a city)
    const int SignInMilestones = 7;  // the windows' milestone days 1, 2, 3, 5, 7, 15, 30
    const int SignInReels = 7;       // one reel a day of the 7-day round

    static void RegisterEconomy()
    {
        StandIn.Prefabs["OrderWindowItem"] = OrderCard;
        StandIn.Prefabs["OrderGoldEffect"] = () => Ui("OrderGoldEffect", null, typeof(OrderGoldEffectItem));
        StandIn.Prefabs["PurchasingCityModule"] = PurchasingCard;
        StandIn.Prefabs["StaffItem"] = StaffRow;
        for (int i = 0; i < StaffHeads; i++)
        {
            int id = i;
            StandIn.Prefabs["StaffDragin" + id] = () => StaffFigure(id);
        }
        StandIn.Prefabs["CityWoodsItem"] = CityWoodsRow;
        StandIn.Prefabs["RemainingItem"] = () => Ui("RemainingItem", null, typeof(RemainingItem));
        StandIn.Prefabs["RecruitmentEffect"] = RecruitmentEffect;

        StandIn.Prefabs["OrderWindow"] = () => Window<OrderWindow>("OrderWindow", BuildOrderWindow);
        StandIn.Prefabs["PurchasingWindow"] = () => Window<PurchasingWindow>("PurchasingWindow", BuildPurchasingWindow);
        StandIn.Prefabs["RecruitmentWindow"] = () => Window<RecruitmentWindow_new>("RecruitmentWindow", BuildRecruitmentWindow);
        StandIn.Prefabs["WareHourseWindow"] = () => Window<WareHourseWindow>("WareHourseWindow", BuildWareHourseWindow);
        StandIn.Prefabs["DailyGetWindow"] = () => Window<DailyGetWindow>("DailyGetWindow", (w, main) => BuildSignIn(w, main));
        StandIn.Prefabs["DailyGetWindow_Vip"] = () => Window<DailyGetWindow_Vip>("DailyGetWindow_Vip", (w, main) =>
        {
            BuildSignIn(w, main);
            // the stamina reward, dimmed until the player is VIP: the pulsing VIP badge, the VIP word and the
            // claim button that replaces the word while a VIP's stamina is unclaimed
            GameObject tili = Ui("tili", main, typeof(CanvasGroup));
            w.canvasGroup_tili = tili.GetComponent<CanvasGroup>();
            w.canvasGroup_tili.alpha = 0.5f;
            w.txt_PowerReward = Txt("txt_PowerReward", tili.transform);
            w.vipSign_Tran = Ui<Image>("vipSign", tili.transform).transform;
            w.btn_GetTili = Btn("btn_GetTili", tili.transform);
            w.vipSignChild = new[] { Txt("vipText", tili.transform, "VIP").gameObject, w.btn_GetTili.gameObject };
            w.btn_GetTili.gameObject.SetActive(false);
        });
    }

    // ---------- helpers ----------

    /// <summary>For each named serialized field, a child of that name under parent carrying the field's type
    /// (the object itself for a GameObject), assigned to the field: what the fill step does, but under the given parent.</summary>
    static void Parts(Component owner, Transform parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            FieldInfo f = null;
            for (Type t = owner.GetType(); t != null && f == null; t = t.BaseType)
                f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f == null) throw new MissingFieldException(owner.GetType().Name, name);
            GameObject go = Ui(name, parent);
            Type type = f.FieldType;
            object value = type == typeof(GameObject) ? go
                : typeof(Transform).IsAssignableFrom(type) ? go.transform
                : (object)go.AddComponent(type);
            f.SetValue(owner, value);
        }
    }

    static List<T> Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToList();

    /// <summary>A recycling list (ScrollViewResue) of the given size: its ScrollRect and the content that holds the rows.</summary>
    static ScrollViewResue ScrollList(string name, Transform parent, Vector2 size, SvrollViewDirection direction, float spacing)
    {
        ScrollViewResue list = Ui<ScrollViewResue>(name, parent);
        ((RectTransform)list.transform).sizeDelta = size;
        list.scrollRect = list.GetComponent<ScrollRect>();
        list.scrollRect.content = list.contentRectTransform = Ui<RectTransform>("content", list.transform);
        list.ScrollDirection = direction;
        list.Spacing = spacing;
        list._initialOffset = spacing;
        return list;
    }

    /// <summary>A button (image and button on one object) whose first child is its "selected" marker.</summary>
    static Button MarkedButton(string name, Transform parent)
    {
        GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
        Ui<Image>("selected", go.transform);
        return go.GetComponent<Button>();
    }

    // ---------- orders ----------

    static void BuildOrderWindow(OrderWindow w, Transform main)
    {
        w._singleMaxCount = 2;  // an order id appears at most twice on the board
        w._scrollViewResue = ScrollList("OrderList", main, new Vector2(1000, 1400), SvrollViewDirection.Vertical_Start_Up, 20);
        w._orderItemObj = StandIn.Prefab("OrderWindowItem");
        w._btnGetAllOrders = Btn("btn_GetAllOrders", main);
        w._btnAddOrders = Btn("btn_AddOrders", main);
        w._redpoint = Ui("redpoint", w._btnGetAllOrders.transform);
        OrderGoldEffectPool pool = Ui<OrderGoldEffectPool>("GoldEffectPool", main);
        pool._goldEffectObj = StandIn.Prefab("OrderGoldEffect").GetComponent<OrderGoldEffectItem>();
        w._GoldEffectPool = pool;
        w._GetGoldWindow = Window<OrderGetGoldWindow>("OrderGetGoldWindow", (g, m) =>
        {
            g._normalButton = Btn("btn_Normal", m);
            g._doubleButton = Btn("btn_Double", m);
            g._adTvImage = Ui("adTv", g._doubleButton.transform);
        }, main).GetComponent<OrderGetGoldWindow>();
    }

    /// <summary>An order card: its first child is the card body that the list slides; three goods slots.</summary>
    static GameObject OrderCard()
    {
        OrderWindowItem item = Ui<OrderWindowItem>("OrderWindowItem", null);
        ((RectTransform)item.transform).sizeDelta = new Vector2(1000, 250);
        Transform card = Ui("card", item.transform).transform;
        Parts(item, card, "_uncompletedBg", "_completedBg", "_headImage", "_orderTypeCityBg", "_orderInfoSingle", "_orderInfoMix",
            "_rewardValue", "_taskschedule", "_redPoint", "_isNew", "_nuCompleteObj", "_completeObj");
        item._unCompleteButton = Btn("btn_Go", item._nuCompleteObj.transform);
        item._completeButton = Btn("btn_Complete", item._completeObj.transform);
        GameObject wants = Ui("wants", card, typeof(HorizontalLayoutGroup));
        item._WantItems = Many(3, i =>
        {
            OrderWantItem want = Ui<OrderWantItem>("want" + i, wants.transform);
            want._Horizontal = wants.GetComponent<HorizontalLayoutGroup>();
            want._clickButton = want.gameObject.AddComponent<Button>();
            return want;
        });
        return item.gameObject;
    }

    // ---------- purchasing ----------

    static void BuildPurchasingWindow(PurchasingWindow w, Transform main)
    {
        w._openObj = Ui("_openObj", main);
        w._closeObj = Ui("_closeObj", main);

        // the city pages side by side in a horizontal scroll, a tip button per page
        PurchasingCityScrollViewHelper helper = Ui<PurchasingCityScrollViewHelper>("CityPages", w._openObj.transform);
        helper._scrollbar = Ui<ScrollRect>("PageScroll", helper.transform);
        helper._scrollbar.content = Ui<RectTransform>("content", helper._scrollbar.transform);
        PurchasingPageService page = Ui<PurchasingPageService>("page0", helper._scrollbar.content);
        page._PurchasingCityModule = StandIn.Prefab("PurchasingCityModule").GetComponent<PurchasingCityModule>();
        helper._pages = new List<RectTransform> { (RectTransform)page.transform };
        helper._tips = new List<Transform> { MarkedButton("tip0", helper.transform).transform };
        w._helper = helper;
        w._pages = new List<PurchasingPageService> { page };
        w._oneClickButton = Btn("btn_OneClick", w._openObj.transform);

        w._oneClickReceiptWindow = Window<OneClickReceiptWindow>("OneClickReceiptWindow", (r, m) =>
        {
            r._objParentTransform = Ui("rows", m).transform;
            r._completedCityObj = StandIn.Prefab("CityWoodsItem");
            r._confirmButton = Btn("btn_Confirm", m);
        }, main).GetComponent<OneClickReceiptWindow>();
        w._insufficientBackpackWindow = Window<InsufficientBackpackWindow>("InsufficientBackpackWindow", (b, m) =>
        {
            b._parentItem = Ui("items", m).transform;
            b._remainingObj = StandIn.Prefab("RemainingItem");
            b._confirmButton = Btn("btn_StuffIn", m);
            b._adTvImage = Ui("adTv", b._confirmButton.transform);
        }, main).GetComponent<InsufficientBackpackWindow>();
        w._puschasingStaffService = Window<PuschasingStaffService>("PuschasingStaffService", BuildStaffPicker, main).GetComponent<PuschasingStaffService>();
    }

    /// <summary>A city card: buy, speed-up and collect buttons (in that order) and a slot per specialty of the city.</summary>
    static GameObject PurchasingCard()
    {
        PurchasingCityModule m = Ui<PurchasingCityModule>("PurchasingCityModule", null);
        m._clickButtons = new[] { Btn("btn_Purchasing", m.transform), Btn("btn_Accelerate", m.transform), Btn("btn_Receipt", m.transform) };
        m._adTvImage = Ui("adTv", m._clickButtons[1].transform);
        m._colors = new[] { new Color(0.05f, 0.35f, 0.6f), new Color(0.75f, 0.45f, 0.05f), new Color(0.05f, 0.35f, 0) };
        GameObject goods = Ui("goods", m.transform, typeof(HorizontalLayoutGroup));
        m._showItems = Many(CityGoods, i => Ui<PuschasingShowItem>("good" + i, goods.transform));
        return m.gameObject;
    }

    /// <summary>The staff picker: the recruited staff rows, five chosen-staff slots and a figure prefab per staff head.</summary>
    static void BuildStaffPicker(PuschasingStaffService s, Transform main)
    {
        s._staffTransform = Ui("staffs", main).transform;
        s._staffObj = StandIn.Prefab("StaffItem");
        GameObject slots = Ui("slots", main, typeof(HorizontalLayoutGroup));
        s._showStaffs = Many(5, i =>
        {
            StaffShowItem slot = Ui<StaffShowItem>("slot" + i, slots.transform);
            slot._staffService = s;
            slot._clickButton = slot.gameObject.AddComponent<Button>();
            return slot;
        });
        s._maxStaffCount = s._showStaffs.Count;
        s._Dragins = Many(StaffHeads, i => StandIn.Prefab("StaffDragin" + i).GetComponent<StaffItemDragin>());
        s._iedlTran = Ui("idle", main).transform;
        s._iedlTran.gameObject.SetActive(false);
        s._comfirmButton = Btn("btn_Confirm", main);
        s._oneClickAdd = Btn("btn_OneClickAdd", main);
        s._gotoRecuritment = Ui("gotoRecruitment", main);
        s._gotoRecuritButton = Btn("btn_GotoRecruitment", s._gotoRecuritment.transform);
    }

    /// <summary>One recruited staff member: the head image is the button.</summary>
    static GameObject StaffRow()
    {
        GameObject go = Ui("StaffItem", null, typeof(Image), typeof(Button), typeof(StaffItem));
        StaffItem item = go.GetComponent<StaffItem>();
        item._image = go.GetComponent<Image>();
        item._clickButton = go.GetComponent<Button>();
        return go;
    }

    /// <summary>The animated figure of staff head <paramref name="id"/>.</summary>
    static GameObject StaffFigure(int id)
    {
        GameObject go = Ui("StaffDragin" + id, null, typeof(UnityArmatureComponent), typeof(StaffItemDragin));
        StaffItemDragin figure = go.GetComponent<StaffItemDragin>();
        figure._id = id;
        figure._ArmatureComponent = go.GetComponent<UnityArmatureComponent>();
        return go;
    }

    /// <summary>A city's row in the one-click receipt: a goods slot per specialty of the city.</summary>
    static GameObject CityWoodsRow()
    {
        CityWoodsItem row = Ui<CityWoodsItem>("CityWoodsItem", null);
        row._cityName = Txt("cityName", row.transform);
        row._Items = Many(CityGoods, i =>
        {
            // the count sits on the goods picture, so a kind with nothing bought hides both
            PrchasingSettlementItem good = Ui<PrchasingSettlementItem>("good" + i, row.transform);
            Parts(good, good.transform, "_sourcesImg");
            Parts(good, good._sourcesImg.transform, "_itemcount");
            return good;
        });
        return row.gameObject;
    }

    // ---------- recruitment ----------

    static void BuildRecruitmentWindow(RecruitmentWindow_new w, Transform main)
    {
        w._growthFactor = 5;   // staff one may hold: (cities open to recruitment + 1) × 5
        w._addFactor = 1;
        w._renewMaxCount = 3;  // renewals a day
        w._faceCountTextColor = new Color(0.95f, 0.7f, 0.12f);
        w._showObj = Ui("_showObj", main);
        w._hideObj = Ui("_hideObj", main);
        Transform show = w._showObj.transform;
        w._btn_FaceTets = Btn("btn_FaceTest", show);
        w._btn_Renew = Btn("btn_Renew", show);
        w._btn_GotoWork = Btn("btn_GotoWork", show);
        Parts(w, show, "_dataSlider", "_dataSliderText", "_faceTestTime", "_faceTestCount", "t_renewTime", "t_renewCount",
            "_faceTestTempTrna", "_renewTempTrna", "_goldTempTran");
        RecruitmentWindow_New_RedPointModule red = Ui<RecruitmentWindow_New_RedPointModule>("facetestRedPoint", w._btn_FaceTets.transform);
        w._facetestRedPoint = red;
        RecruitmentWindow_New_EffectPool pool = Ui<RecruitmentWindow_New_EffectPool>("EffectPool", show);
        pool._effect = StandIn.Prefab("RecruitmentEffect").GetComponent<RecruitmentWindow_New_PoolItem>();
        pool._maxPoolCount = 5;
        w._Pool = pool;
    }

    static GameObject RecruitmentEffect()
    {
        GameObject go = Ui("RecruitmentEffect", null, typeof(CanvasGroup), typeof(RecruitmentWindow_New_PoolItem));
        RecruitmentWindow_New_PoolItem item = go.GetComponent<RecruitmentWindow_New_PoolItem>();
        item._CanvasGroup = go.GetComponent<CanvasGroup>();
        item._text = Txt("text", go.transform, "+1").transform;
        return go;
    }

    // ---------- warehouse ----------

    static void BuildWareHourseWindow(WareHourseWindow w, Transform main)
    {
        // one page of ten goods slots and its page button; the helper clones both when the stock needs more
        WareHoursePagesHelper helper = Ui<WareHoursePagesHelper>("Pages", main);
        Transform page = Ui("page0", helper.transform, typeof(GridLayoutGroup)).transform;
        for (int i = 0; i < 10; i++)
        {
            // the count sits on the goods picture, so an emptied slot hides both
            WareWoodModule slot = Ui<WareWoodModule>("slot" + i, page);
            Parts(slot, slot.transform, "_woodSp");
            Parts(slot, slot._woodSp.transform, "_woodCountTex");
        }
        helper._pages = new List<Transform> { page };
        helper._pageButtons = new List<Button> { MarkedButton("pageButton0", Ui("pageButtons", helper.transform).transform) };
        w._helper = helper;
        w._levelButton = Btn("btn_Level", main);
        w._oneKeySellButton = Btn("btn_OneKeySell", main);

        WareHourseDeleteWindow sell = Ui<WareHourseDeleteWindow>("SellGoldEffect", main);
        sell._effectObj = Ui("effect", sell.transform);
        sell._coins = Many(5, i => Ui<Image>("coin" + i, sell._effectObj.transform).transform);
        sell._effectObj.SetActive(false);
        w._HourseDeleteWindow = sell;
        w._goldValue = Txt("goldValue", main);
        sell._goldTarget = w._goldValue.transform;
    }

    // ---------- daily sign-in ----------

    /// <summary>What both sign-in windows hold (their fields have the same names): the seven reels with the six
    /// multiply signs between them, a flying number per reel, the milestone awards and day marks, the reward icons.</summary>
    static void BuildSignIn(HallWindowBase w, Transform main)
    {
        Transform reels = Ui("reels", main, typeof(HorizontalLayoutGroup)).transform;
        var rolls = new List<SignRollItems>();
        var signs = new List<SignRollChengHaoItem>();
        for (int i = 0; i < SignInReels; i++)
        {
            if (i > 0) signs.Add(Ui<SignRollChengHaoItem>("x" + i, reels));
            SignRollItems reel = Ui<SignRollItems>("reel" + i, reels);
            Ui<Image>("di", reel.transform);  // the reel's background, found by name
            reel.items = Many(3, n =>
            {
                RollingItem digit = Ui<RollingItem>("digit" + n, reel.transform);
                digit.rect_this = (RectTransform)digit.transform;
                digit.txt_Infos = Txt("txt", digit.transform, "0");
                return digit;
            });
            rolls.Add(reel);
        }
        Set(w, "signRollItems", rolls);
        Set(w, "signRollChenghaoItems", signs);
        Set(w, "flyItems", Many(SignInReels, i => Ui<DailySignInFlyItem>("fly" + i, reels)));

        Transform awards = Ui("awards", main, typeof(HorizontalLayoutGroup)).transform;
        Set(w, "awardItem", Many(SignInMilestones, i =>
        {
            DayAwardItem award = Ui<DayAwardItem>("award" + i, awards);
            award.btn_Click = award.gameObject.AddComponent<Button>();
            award.groupCanvans = award.gameObject.AddComponent<CanvasGroup>();
            award.txt_Days = new[] { Txt("days", award.transform) };
            return award;
        }));
        Transform days = Ui("days", main, typeof(HorizontalLayoutGroup)).transform;
        Set(w, "dayItem", Many(SignInMilestones, i =>
        {
            DayIconItem day = Ui<DayIconItem>("day" + i, days);
            day.txt_Shows = new[] { Txt("txt", day.transform) };
            return day;
        }));
        // reward icons by reward type: gold, stamina, temporary staff, orders
        Set(w, "sprite_Icon", new[] { "icon_gold", "icon_stamina", "icon_staff", "icon_order" }.Select(Resources.Load<Sprite>).ToArray());
        Set(w, "sp_Lan", Resources.Load<Sprite>("di_lan"));

        // the reward pop-up, hidden until an award is claimed
        DailyGetShowTC show = Ui<DailyGetShowTC>("RewardShow", main);
        show.zhezhao = Ui("zhezhao", show.transform, typeof(Image));
        show.main = Ui("main", show.transform);
        show.btn_Close = Btn("btn_Close", show.main.transform);
        Parts(show, show.main.transform, "img_Icon", "txt_Title", "txt_Count", "par");
        show.zhezhao.SetActive(false);
        show.main.SetActive(false);
        Set(w, "getWindow", show);

        // the rules pop-up, opened by the rules button; its close button and its mask close it
        DailyRuleInfoTC rule = Ui<DailyRuleInfoTC>("RuleInfo", main);
        rule.zhezhao = Btn("zhezhao", rule.transform).gameObject;
        rule.main = Ui("main", rule.transform, typeof(CanvasGroup));
        rule.canvansGroup = rule.main.GetComponent<CanvasGroup>();
        rule.obj_Close = Btn("obj_Close", rule.main.transform).gameObject;
        rule.zhezhao.GetComponent<Button>().onClick.AddListener(rule.Z_CLoseWinowWhite);
        rule.obj_Close.GetComponent<Button>().onClick.AddListener(rule.Z_CLose);
        rule.zhezhao.SetActive(false);
        rule.main.SetActive(false);
        Btn("btn_Rule", main).onClick.AddListener(rule.OpenWindow);

        // the title's blinking lights
        DailyPaoMaDeng lights = Ui<DailyPaoMaDeng>("lights", main);
        lights.obj1 = Ui("light1", lights.transform);
        lights.obj2 = Ui("light2", lights.transform);
    }
}
