/*
 * Holds one city's purchasing round as serializable state: its ID and state, a start timestamp,
 * the special wood IDs offered and their counts, and purchase and driver counters. The wood ID
 * list is seeded from the city's level save data in the DataManager singleton, both in the
 * constructor and in ResetCityPurchasingData. That level data must therefore exist for the city ID
 * before either call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CityPurchasingData
{
    /// <summary>
    /// 城市ID
    /// </summary>
    [SerializeField]
    private int _cityID;

    /// <summary>
    /// 城市选购状态
    /// </summary>
    [SerializeField]
    private PurchasingCityState _cityState;

    /// <summary>
    /// 进入某城市时的时间戳
    /// </summary>
    [SerializeField]
    private long _cityTimeStamp;

    /// <summary>
    /// 城市里本次抽选出来的特产木材ID
    /// </summary>
    [SerializeField]
    private List<int> _cityPurchasingWoodIds;

    /// <summary>
    /// 城市里本次抽选出来的特产木材
    /// </summary>
    [SerializeField]
    private List<int> _cityPurchasingWoodCounts;

    /// <summary>
    /// 城市采购数量
    /// </summary>
    [SerializeField]
    private int _cityPurchasingCount;

    /// <summary>
    /// 城市当前有多少个货车司机
    /// </summary>
    [SerializeField]
    private int _cityPurchasingPersonCount;

    /// <summary>
    /// 城市当前成功采购了多少个
    /// </summary>
    [SerializeField]
    private int _cityPurchasingGetCount;


    private HallTimeService _time;
    #region 属性
    public int CityID { get => _cityID; set => _cityID = value; }
    public PurchasingCityState CityState { get => _cityState; set => _cityState = value; }
    public long CityTimeStamp { get => _cityTimeStamp; set => _cityTimeStamp = value; }
    public List<int> CityPurchasingWoodIds { get => _cityPurchasingWoodIds; set => _cityPurchasingWoodIds = value; }
    public List<int> CityPurchasingWoodCounts { get => _cityPurchasingWoodCounts; set => _cityPurchasingWoodCounts = value; }
    public int CityPurchasingCount { get => _cityPurchasingCount; set => _cityPurchasingCount = value; }
    public int CityPurchasingPersonCount { get => _cityPurchasingPersonCount; set => _cityPurchasingPersonCount = value; }
    public int CityPurchasingGetCount { get => _cityPurchasingGetCount; set => _cityPurchasingGetCount = value; }
    #endregion

    /// <summary>
    /// Starts in the UnLock state with timestamp -1 and zero counters. The counts list stays empty,
    /// so it does not line up index-for-index with the IDs list until it is filled elsewhere.
    /// </summary>
    public CityPurchasingData(int _cityID)
    {
        this._cityID = _cityID;
        _cityState = PurchasingCityState.UnLock;
        _cityTimeStamp = -1;
        _cityPurchasingWoodIds = new List<int>();
        _cityPurchasingWoodCounts = new List<int>();
        // Level data is looked up with the city ID. AddRange copies the entries, so later edits to
        // this list leave the save data's list untouched.
        List<int> alreadyDicoveredWoodIDs = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(_cityID).AlreadyCollectedSpecialProductsIDs;
        _cityPurchasingWoodIds.Clear();
        _cityPurchasingWoodIds.AddRange(alreadyDicoveredWoodIDs);
        _cityPurchasingWoodCounts.Clear();

        _cityPurchasingCount = 0;
        _cityPurchasingPersonCount = 0;
        _cityPurchasingGetCount = 0;
    }

    #region 行为
    /// <summary>
    /// 重置上一次的数据 开始新一轮
    /// </summary>
    public void ResetCityPurchasingData()
    {
        _cityTimeStamp = -1;

        _cityPurchasingPersonCount = 0;
        _cityPurchasingGetCount = 0;
        _cityPurchasingWoodCounts.Clear();
        _cityPurchasingWoodIds.Clear();
        List<int> alreadyDicoveredWoodIDs = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(_cityID).AlreadyCollectedSpecialProductsIDs;
        _cityPurchasingWoodIds.AddRange(alreadyDicoveredWoodIDs);
    }


    /// <summary>
    /// 时间是否结束
    /// </summary>
    /// <returns></returns>
    public bool TimeIsOver()
    {
        // -1 is the value the constructor and ResetCityPurchasingData write, and it is treated
        // here as the round not having started.
        if (_cityTimeStamp == -1)
        {
            Debug.Log("还没有开始！");
        }
        else
        {
            HallTimeService _time = new HallTimeService();
        }
        return false;
    }

    #endregion

}
