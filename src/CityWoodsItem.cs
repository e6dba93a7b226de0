/*
 * Fills one city row of the purchasing screen from that city's saved purchasing record. On the
 * first visit, when the record has no per-wood counts yet, a total amount is scattered randomly
 * across the city's wood types and written back into the record. Each wood with a positive count
 * is shown on the next free PrchasingSettlementItem slot, in wood-list order. The ids and counts
 * are also kept in _itemids and _itemcounts, which GetAllCount sums. GetAllCount therefore only
 * reflects a city after InitCompletedCityInfo has filled those lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CityWoodsItem : MonoBehaviour
{
    /// <summary>
    /// Display slots, filled from index 0 upward; slots not reached stay hidden after InitItem.
    /// </summary>
    public List<PrchasingSettlementItem> _Items;
    public Text _cityName;
    public int _cityID;

    /// <summary>
    /// _itemids and _itemcounts are parallel lists: entry i of each refers to the same wood, in
    /// CityPurchasingWoodIds order, with zero counts kept.
    /// </summary>
    [Header("用于计算剩余个数")]
    [HideInInspector]
    public List<int> _itemids;
    [HideInInspector]
    public List<int> _itemcounts;

    [Header("数据相关")]
    private PurchasingWindow _purchasingWindow;
    private PurchasingDataAsset _purchasingDataAsset;
    private MapCFGDataAsset _mapCfgData;
    private PurchasingCFGDataAsset _purchasingCfgData;

    /// <summary>
    /// Sums every entry of _itemcounts, giving 0 when the list is empty, for example after Init;
    /// counts 3, 0 and 5 give 8.
    /// </summary>
    public int GetAllCount()
    {
        int _count = 0;
        for (int i = 0; i < _itemcounts.Count; i++)
        {
            _count += _itemcounts[i];
        }
        return _count;
    }
    //---------------------------------这个是专门用于解锁城市的数据动画效果，专门用与收购界面，在进入收购界面时，显示特效----- 就表示
    public void InitCompletedCityInfo(int _cityid, PurchasingDataAsset _data, PurchasingWindow _window)
    {
        //数据
        _purchasingDataAsset = _data;          //数据    
        _purchasingWindow = _window;           //对象
                                               //CFGData
        _mapCfgData = CFGMananger.Instance.GetGameCFG<MapCFGDataAsset>();
        _purchasingCfgData = CFGMananger.Instance.GetGameCFG<PurchasingCFGDataAsset>();
        _cityName.font = CFGMananger.Instance.GetCurrentLanguageFont();
        // Shows the map name when the province name equals dynamic text 30073, otherwise shows the
        // province name.
        _cityName.text = (_mapCfgData._mapCfgs[_cityid]._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).Item1) ? _mapCfgData._mapCfgs[_cityid]._mapName : _mapCfgData._mapCfgs[_cityid]._mapProvinceName);  //城市名字获取 
        _cityID = _cityid;         //固定

        // Both lists are cleared and every slot hidden first, so a repeated call neither appends
        // to old data nor leaves stale icons.
        _itemids.Clear();
        _itemcounts.Clear();
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].InitItem();
        }
        // The city id is turned into an index into CityPurchasingDatas rather than used directly.
        int _cityIndex = _purchasingDataAsset.GetCityIDIndex(_cityid);         // 获取城市的标志
        CityPurchasingData _curCityDataAsset = _purchasingDataAsset.CityPurchasingDatas[_cityIndex];      //根据城市的标志  获得城市的收购数据以及信息
        #region 子物品列表初始化---无需更改的
        int max = _curCityDataAsset.CityPurchasingPersonCount;


        int _purchasingTime = _curCityDataAsset.CityPurchasingCount;       // 收购总数
        List<int> _woodids = _curCityDataAsset.CityPurchasingWoodIds;
        int _woodidsCount = _woodids.Count;      // 当前城市的收购的物资总数

        // Amount to distribute is the person count times the window's base count for this purchase
        // count and city; for example, 4 persons and base 5 give 20.
        int allCount = max * _purchasingWindow.GetBaseCount(_purchasingTime, _cityID);   // 计算得出物资的总数
        int index = 0;


        // An empty count list marks a city with no stored distribution; the counts generated here
        // are saved, so later calls take the else branch and show the same numbers.
        if (_curCityDataAsset.CityPurchasingWoodCounts.Count == 0)
        {
            Debug.Log("数据中为零！");
            List<int> _tempList = new List<int>();
            for (int i = 0; i < _woodidsCount; i++)
            {
                _tempList.Add(0);
            }

            // Each unit goes to a uniformly random wood index, so the counts always add up to
            // allCount, for example 20 over 3 woods might become 7, 6, 7; the loop does not run
            // when the city has no woods.
            for (int i = 0; i < allCount && _woodidsCount > 0; i++)
            {
                int _value = UnityEngine.Random.Range(0, _woodidsCount);
                _tempList[_value]++;
            }

            _curCityDataAsset.CityPurchasingWoodCounts.AddRange(_tempList);
            Debug.Log("数据中的个数=====》" + _curCityDataAsset.CityPurchasingWoodCounts.Count);
            for (int i = 0; i < _woodids.Count; i++)
            {
                // Zero-count woods get no slot, so index advances only for shown woods and a
                // slot's position can differ from its wood's position.
                if (_tempList[i] > 0)           //-----显示具体的物品数量
                {
                    _Items[index].SetData(_purchasingWindow._Sprites[_woodids[i]], _tempList[i]);
                    index++;   // 用于记录下一个
                }
            }
            _itemids.AddRange(_woodids);
            _itemcounts.AddRange(_tempList);
        }
        else
        {
            Debug.Log("！数据中为零！");
            for (int i = 0; i < _woodids.Count; i++)
            {
                // Stored counts are read at the same position as _woodids, pairing count i with
                // wood i.
                if (_curCityDataAsset.CityPurchasingWoodCounts[i] > 0)
                {
                    _Items[index].SetData(_purchasingWindow._Sprites[_woodids[i]], _curCityDataAsset.CityPurchasingWoodCounts[i]);
                    index++;   // 用于记录下一个
                }
            }
            _itemids.AddRange(_woodids);
            _itemcounts.AddRange(_curCityDataAsset.CityPurchasingWoodCounts);
            // 需要将其剩余的赋值给我
        }
        #endregion
    }

    public void HideItem()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears only the counts, so GetAllCount returns 0 until InitCompletedCityInfo runs again;
    /// _itemids keeps its entries.
    /// </summary>
    public void Init()
    {
        _itemcounts.Clear();
    }

    public void ShowItem()
    {
        gameObject.SetActive(true);
    }
}
