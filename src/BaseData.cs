/*
 * Converts save data to and from JSON with Unity's JsonUtility, and defines LocalSaveStruct, the
 * serializable root that groups every section of the local save. GetClassToJson serializes first
 * and then passes the text through EnCrypt, while JsonToClass runs DesCrypt before parsing. The
 * two private hooks must stay inverse to each other, or a save written by one cannot be read back
 * by the other.
 */
using UnityEngine;
using System;

/// <summary>
/// Empty base type that LocalSaveStruct derives from; it contributes no fields to the JSON.
/// </summary>
public class BaseLocalData
{

}

public static class JsonConversion
{
    public static bool isEncrypt;
   /// <summary>
   /// JSON字符串转类
   /// </summary>
   /// <typeparam name="T"></typeparam>
   /// <param name="_value"></param>
   /// <returns></returns>
    public static T JsonToClass<T>(string _value)
    {
        // T must be a type JsonUtility can deserialize, such as a [Serializable] class; it does
        // not take primitives or arrays as the top-level type.
        _value = DesCrypt(_value);
        return JsonUtility.FromJson<T>(_value);
    }

    /// <summary>
    /// 类转Json字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string GetClassToJson(object obj)
    {
        // ToJson writes only public or [SerializeField] fields of serializable types, so
        // properties and dictionaries inside the sections are left out of the saved text.
        var _value = JsonUtility.ToJson(obj);

        _value = EnCrypt(_value);
        return _value;
    }


    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="jiemi"></param>
    /// <returns></returns>
    private static string DesCrypt(string jiemi)
    {
        return jiemi;

    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="jiami"></param>
    /// <returns></returns>
    private static string EnCrypt(string jiami)
    {
        return jiami;
    }



}


#region 本地数据

/// <summary>
/// 保存的数据结构体
/// </summary>
[System.Serializable]
public class LocalSaveStruct : BaseLocalData
{
    /// <summary>
    /// JsonUtility matches fields by name, so renaming one of these section fields changes its JSON
    /// key, and existing saves will no longer fill it.
    /// </summary>
    [InspectorAddTileAndStyle("基础信息", "")]
    [SerializeField]
    public PlayerBasic PlayerBasicDataAsset;

    [InspectorAddTileAndStyle("仓库信息", "")]
    [SerializeField]
    public WareHourseDataAsset WareHourseDataAsset;

    [InspectorAddTileAndStyle("人物信息", "")]
    [SerializeField]
    public PlayerDataAsset PlayerDataAsset;//玩家自身数据

    [InspectorAddTileAndStyle("代购信息", "")]
    [SerializeField]
    public PurchasingDataAsset PurchasingDataAsset;

    [InspectorAddTileAndStyle("订单信息", "")]
    [SerializeField]
    public OrderDataAsset OrderDataAsset;

    [InspectorAddTileAndStyle("招聘信息新", "")]
    [SerializeField]
    public RecuitmentDataAsset_New RecuitmentDataAssetNew;

    [InspectorAddTileAndStyle("大厅信息", "")]
    [SerializeField]
    public HallDataAsset HallDataAsset;

    [InspectorAddTileAndStyle("关卡信息", "")]
    [SerializeField]
    public LevelDataAsset LevelDataAsset;
    
    [InspectorAddTileAndStyle("持久化广告数据", "")]
    [SerializeField]
    public PersistenceDataAsset PersistenceDataAsset;

    [InspectorAddTileAndStyle("新手指引数据", "")]
    [SerializeField]
    public NewGuideDataAsset NewGuideDataAsset;

    //埋点
    [InspectorAddTileAndStyle("统计端数据", "")]
    [SerializeField]
    public StatisticsDataAsset StatisticsDataAsset;

    [InspectorAddTileAndStyle("Vip信息", "")]
    [SerializeField]
    public VipDataAsset vipDataAsset;

    /// <summary>
    /// 构造函数
    /// </summary>
    public LocalSaveStruct()
    {
        // Each of the twelve section fields is created here, so a new LocalSaveStruct has no null
        // sections and can be filled or written without null checks. A section added later must
        // also be created here to keep that true.
        WareHourseDataAsset = new WareHourseDataAsset();
        PlayerDataAsset = new PlayerDataAsset();
        PurchasingDataAsset = new PurchasingDataAsset();
        OrderDataAsset = new OrderDataAsset();
        RecuitmentDataAssetNew = new RecuitmentDataAsset_New();
        LevelDataAsset = new LevelDataAsset();
        HallDataAsset = new HallDataAsset();
        PersistenceDataAsset = new PersistenceDataAsset();
        NewGuideDataAsset = new NewGuideDataAsset();
        StatisticsDataAsset = new StatisticsDataAsset();
        PlayerBasicDataAsset = new PlayerBasic();
        vipDataAsset = new VipDataAsset();
    }
}

#endregion
