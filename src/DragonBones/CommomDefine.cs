/*
 * Declares shared enums and interfaces for the game and the DragonBones runtime. These cover guide
 * node ids, assorted state and mode values, and contracts for pooling, scroll items, singletons,
 * network changes and jump or ad handling. The only state is the static LoadAssetName.LevelPublic
 * field, which every caller reads and writes in the same place.
 */
using DragonBones;
using UnityEngine;

#region 新手遮罩指引


/// <summary>
/// 太指的位置
/// </summary>
public enum NewGuideFingerPos
{
    /// <summary>
    /// These members have no explicit values, so Left is 0 and Buttom is 3; inserting a member
    /// before one shifts every later stored int.
    /// </summary>
    Left,//最左
    Right,//最右
    Top,//最上
    Buttom,//最下
}

/// <summary>
/// Values are explicit and grouped by hundreds: the first guide nodes are in the 1000s, the
/// Introdece entries in the 1100s, hall entries in the 1200s and new-scene entries in the 1300s.
/// This lets them be stored or sent as ints without depending on declaration order.
/// </summary>
public enum GuideNavNodeName
{
    /// <summary>
    /// None is 0, so a field of this type that was never set reads as None; 1005 is skipped between
    /// DH_MINER_4 and DH_SPECIALTY_1.
    /// </summary>
    None=0,
    /// <summary>
    /// 货架采矿节点
    /// </summary>
    DH_MINER = 1000,
    /// <summary>
    /// 新手引导店铺采矿节点
    /// </summary>
    DH_MINER_1 = 1001,
    /// <summary>
    /// 新手引导-开始生产-指引节点
    /// </summary>
    DH_MINER_2 = 1002,
    /// <summary>
    /// 采矿节点-关闭
    /// </summary>
    DH_MINER_3 = 1003,
    /// <summary>
    /// 采矿节点-彩蛋页-指引
    /// </summary>
    DH_MINER_4 = 1004,

    /// <summary>
    /// 新手引导教学其中商货
    /// </summary>
    DH_SPECIALTY_1 = 1006,
    /// <summary>
    /// 新手引导教学其中富矿石
    /// </summary>
    DH_SPECIALTY_2 = 1007,
    /// <summary>
    /// 新手引导教学其中银矿石
    /// </summary>
    DH_SPECIALTY_3 = 1008,
    /// <summary>
    /// 新手引导教学其中金矿石
    /// </summary>
    DH_SPECIALTY_4 = 1009,
    /// <summary>
    /// 教学底部商货
    /// </summary>
    DH_SPECIALTY_5 = 1010,

    DH_SPECIALTY_6 = 1011,

    DH_SPECIALTY_7 =1012,
    /// <summary>
    /// 打开道具页
    /// </summary>
    DH_AT2 = 1013,
    /// <summary>
    /// 打开道具页-》关闭依赖关系
    /// </summary>
    DH_AT2_CLOSE = 1014,


    /// <summary>
    /// 合成卷依赖关系
    /// </summary>
    DH_AT13 = 1015,

    DH_AT0 = 1016,
    DH_AT13_ITEM = 1017,

    DH_SPECIALTY_8 = 1018,
    DH_SPECIALTY_9 = 1019,


    SCENE_SPECIAL_TIPS = 1020,//选择特产
    DH_MINER_CHAT = 1021,//对话节点指引
    DH_MINER_CLOSE_TENT = 1022,
    DH_MINER_TIPS_TXT =1023,

    DH_SHIKU_TRIGGER_TIPS = 1024,//库存界面引导手指收起
    DH_SJ_CHAT = 1025,//商家聊天清除
    DH_FTPP_CHAT = 1026,//发廊聊天清除

    Introdece_AT = 1100,//FIX道具合成界面引导
    Introdece_AT_HELP =1101,//FiX 帮助合成
    Introdece_TIPS_CLOSE =1102,//FIX 特产道具引导界面道具节点
    Introdece_SUC_OK = 1103,//FIX成功界面按钮引导
    Introdece_GET_AT_CLOSE=1104,//FIX引导界面关闭按钮
    Introdece_OPEN_PROP=1105,//FIX 打开道具
    Introdece_SPECIALTY_TIPS = 1106,//FIX产币界面引导按钮
    Introdece_SPECIALTY_ALL_TIPS =1107,//FIX 特产前全部产币引导
    Introdece_SPECIALTY_NUM =  1108,//FIX 特产解锁引导
    Introdece_SPECIALTY_RESULT_OK =1109,//FIX 特产解锁获取按钮引导
    Introdece_BOOK_ITEM2 = 1110,//FIX 语录列表节点
    Introdece_BOOK_TRIGGER_TIPS =1111,//FIX 语录界面收缩
    Introdece_BOOK_CLOSE= 1112,//FIX 关闭语录界面
    Introdece_RETURN_HALL = 1113,//FIX 返回主界面
    Introdece_TC_SOUINFO_CONTENT =1114,//FIX 特产来源语录内容
    Introdece_SPECIALTY_BAR_ITEM_NUM =1115,//引导节点，饼干数量
    Introdece_ALL_BOOK =1116,//所有语录引导

    HALL_WAREHOUSE = 1200,//新版点击货库
    HALL_ORDER = 1201,//点击工作单
    HALL_ORDER_GO = 1202,//前往
    HALL_ORDER_ALLSUBMIT = 1203,//全部提交
    HALL_ORDER_DOUBLEGET = 1204,//全部双倍
    HALL_ORDER_CLOSE = 1205,//关闭按钮
    HALL_SWITCH_CHOOSE = 1206,//U2切房间选择
    HALL_DH = 1207,//点击店铺
    HALL_ENTER_DH = 1208,//点击进入店铺
    HALL_WAREHOURSE_UP = 1209,//点击上架
    HALL_WAREHOURSE_CLEAR = 1210,//点击一件销售
    GETTIPSWINDOW_OK = 1211,//特产页面按钮指引，邀请员工
    HALL_DAIGOU =1212,//代购
    HALL_DAIGOU_BUTTON = 1213,//代购按钮
    HALL_ZHAOMU_BUTTON = 1214,//招募按钮
    HALL_MIANSHI_BUTTON= 1215,//面试按钮
    HALL_CONTINUE_WORK = 1216,//员工繼續干活
    HALL_ARRANGE =1217,//点击安排班次
    HALL_ALL_STAFF =1218,//点击所有人
    HALL_ONEKEY_ARRANGE =1219,//点击一键安排
    HALL_DAIGOU_OK = 1220,//点击代购界面响应
    LEVEL_BOX_GET = 1221,//首页进度条宝箱
    BOX_GET_OK = 1222,//宝箱领取响应
    HALL_SWITCH_ROOM = 1223,//房间切换
    HALL_CHOOSE_SY = 1224,//货架市场邀请员工
    HALL_ORDER_DETAILS =1225,//工作单详细信息
    /// <summary>
    /// The 1300 block skips 1303 and 1304, so casting either gives an unnamed value and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    NEWSCENE_SHOW = 1300,//新场景提示引导
    NEWSCENE_PUBLISHER1 = 1301,//投币机1
    NEWSCENE_PUBLISHER2 = 1302,//投币机2
    NEWSCENE_GO_DH = 1305,//点击前往店铺
    NEWSCENE_ENTER = 1306,//点击进入店铺
}
#endregion

public enum ADType
{
    SelfandiOS,
    SDK,
    Editor,
    Other,
}

public enum AutoScrollDampMode
{
    DEFAULT,
    SLOW_FADE_OUT,
    CUSTOM,
}

public enum AwardState
{
    None,
    UnFinish,
    Got,
    UnGet,
}

public enum CameraPlaneAxes
{
    XY_2D_SIDESCROLL,
    XZ_TOP_DOWN,
}

public enum ChatOffset
{
    mid,
    left,
    right,
}

public enum CollectType
{
    None,
    collectElement,
    achieveElement,
}

public enum ColorType
{
    white,
    red,
    green,
    yellow,
}

/// <summary>
/// This enum is internal, so it is visible only inside this assembly, unlike the public enums
/// around it.
/// </summary>
internal enum CurrentState
{
    no,
    one,
    two,
}

public enum Direction
{
    Vertical,
    Horizontal,
}

public enum EffectType
{
    Deafult,
    White,
    Red,
    Green,
}

internal enum ElephantType
{
    NONE,
    DIR_F,
    DIR_A,
}

public enum GameState
{
    Debug,
    Release,
}

public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE,
}

public enum GoodFingerAddType
{
    Accumulate,
    Total,
    Other,
}

public enum HallRoomCurPage
{
    ChooseArea,
    EconomicArea,
    Other,
}

public interface IJumpGameInGameScene
{
    void JumpGame();
    void EnterAD();
    void OnVierAdCompleted(bool _f);
    void FlashJumpButton(bool _isshow);
}

public interface INetworkMonitorListener
{
    void OnReachablityChanged(NetworkReachability reachability);
}

/// <summary>
/// InPool takes a delay time, while OutPool receives the PoolCaCheObj that releases the element.
/// </summary>
public interface IPoolCaCheElement
{
    void InPool(float delayTime);
    void OutPool(PoolCaCheObj _poolCache);
}

public interface IPoolItem
{
    void InitItem(params string[] _infostrs);
}

/// <summary>
/// Implementors must supply both the _itemID and _itemIndex properties and the GetItemID and
/// GetIndex methods, which may return the same data.
/// </summary>
public interface IScrollViewItemDataBase
{
    int _itemID { get; set; }
    int _itemIndex { get; set; }
    int GetItemID();
    void ConstructOneself(int _id);
    int GetIndex();
}

public interface ISingleton
{
    void OnSingletonInit();
}

public enum LevleModuleState
{
    Lock,
    Unlock,
    NoOpne,
    Other,
}

/// <summary>
/// LevelPublic has no initializer, so it is null until some caller assigns it.
/// </summary>
public static class LoadAssetName
{
    public static string LevelPublic;
}

public enum OrderItemState
{
    Post,
    UnComplete,
    Complete,
    Other,
}

public enum PerspectiveZoomMode
{
    FIELD_OF_VIEW,
    TRANSLATION,
}

public enum PurchasingCityState
{
    Lock,
    UnLock,
    Speeding,
    Completed,
    Ohter,
}

public enum RewardBoxState
{
    ConditionsNotMet,
    AchievePurchasing,
    Unaccalimed,
    Receive,
    Other,
}

public enum SnapAngle
{
    Straight_0_Degrees,
    Diagonal_45_Degrees,
}

public enum SvrollViewDirection
{
    Vertical_Start_Up,
    Vertical_Start_Bottom,
    Horizontal_Starty_Left,
    Horizontal_Start_Right,
}


namespace DragonBones
{
    #region 工具
    /// <summary>
    /// This is a struct, so copies share the same List instances, and a default value has both
    /// lists null until they are created.
    /// </summary>
    public struct CombineMeshInfo
    {
        public UnitySlot proxySlot;
        public System.Collections.Generic.List<CombineInstance> combines;
        public System.Collections.Generic.List<UnitySlot> slots;
    }
    #endregion

    #region 骨骼相关
    /// <summary>
    /// None is -1, so default(DisplayType) is Image (0), not None; ArmatureType and BoundingBoxType
    /// below behave the same way.
    /// </summary>
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3,
        Path = 4
    }

    public enum TweenType
    {
        None,
        Line,
        Curve,
        QuadIn,
        QuadOut,
        QuadInOut
    }


    public enum OffsetMode
    {
        None,
        Additive,
        Override
    }


    /// <summary>
    /// Only 0, 10 and 11 are named, so casting any other int gives an unnamed ActionType.
    /// </summary>
    public enum ActionType
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }


    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }


    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }


    /// <summary>
    /// The values run 0 to 5 as a plain sequence, and the enum has no Flags attribute.
    /// </summary>
    public enum AnimationFadeOutMode
    {
        None = 0,
        SameLayer = 1,
        SameGroup = 2,
        SameLayerAndGroup = 3,
        All = 4,
        Single = 5,
    }

    /// <summary>
    /// SortByZ is 0 and therefore the default value.
    /// </summary>
    public enum SortingMode
    {
        SortByZ = 0,
        SortByOrder = 1
    }
    #endregion
}
