using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The red points on the hall's economy buttons, worked out from the save each time something may
/// have changed them (a window closes, a timer ends, the hall opens or switches area):
/// order - an order can be handed in with the goods in the warehouse;
/// recruitment - the interview queue is full (as the recruitment window's own point);
/// purchasing - a city's purchase is back and waits to be collected.
/// The economy-area switch shows a point when any of them does. Points not placed are skipped.
/// </summary>
public class RedPointControl : MonoSingleton<RedPointControl>
{
    [Header("经济区按钮红点")]
    public GameObject _orderRedPoint;        //订单
    public GameObject _recruitmentRedPoint;  //招募
    public GameObject _purchasingRedPoint;   //代购

    [Header("切换经济区按钮红点")]
    public GameObject _economicAreaRedPoint;

    /// <summary>
    /// 刷新所有红点
    /// </summary>
    public void FlashAllRedPoint()
    {
        bool _order = IsHaveCompletedOrder();
        bool _recruitment = IsFaceTestFull();
        bool _purchasing = IsHavePurchasingBack();
        SetRedPoint(_orderRedPoint, _order);
        SetRedPoint(_recruitmentRedPoint, _recruitment);
        SetRedPoint(_purchasingRedPoint, _purchasing);
        SetRedPoint(_economicAreaRedPoint, _order || _recruitment || _purchasing);
    }

    private void SetRedPoint(GameObject _redPoint, bool _isShow)
    {
        if (_redPoint != null)
        {
            _redPoint.SetActive(_isShow);
        }
    }

    /// <summary>
    /// Whether the warehouse holds all goods of some current order (OrderWindowItemData's test).
    /// </summary>
    private bool IsHaveCompletedOrder()
    {
        OrderDataAsset _orderData = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        WareHourseDataAsset _wareData = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        OrderCFGDataAsset _orderCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>();
        if (_orderData == null || _wareData == null || _orderCfg == null)
        {
            return false;
        }
        List<int> _ids = new List<int>();
        List<int> _counts = new List<int>();
        foreach (int _orderID in _orderData.OrdersIDs)
        {
            if (_orderID < 0 || _orderID >= _orderCfg._allOrderCfgs.Count)
            {
                continue;
            }
            _ids.Clear();
            _counts.Clear();
            foreach (var _item in _orderCfg._allOrderCfgs[_orderID]._orderItems)
            {
                _ids.Add(_item._orderItemID);
                _counts.Add(_item._orderItemCoutn);
            }
            if (_wareData.IsSufficientInventory(_ids, _counts))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether the interview queue is full; -1 is a queue not set up yet, which starts full.
    /// </summary>
    private bool IsFaceTestFull()
    {
        RecuitmentDataAsset_New _recruitData = MonoSingleton<DataManager>.Instance.localSaveStruct.RecuitmentDataAssetNew;
        RecruitCFGDataAsset_New _recruitCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<RecruitCFGDataAsset_New>();
        if (_recruitData == null || _recruitCfg == null)
        {
            return false;
        }
        return _recruitData.ToBeInterviewedPersonCount == -1 || _recruitData.ToBeInterviewedPersonCount >= _recruitCfg._faceTestMaxCount;
    }

    /// <summary>
    /// Whether a city's purchase is completed, or is still marked buying with its end time past.
    /// </summary>
    private bool IsHavePurchasingBack()
    {
        PurchasingDataAsset _purchasingData = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        if (_purchasingData == null)
        {
            return false;
        }
        long _now = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
        foreach (CityPurchasingData _city in _purchasingData.CityPurchasingDatas)
        {
            if (_city.CityState == PurchasingCityState.Completed)
            {
                return true;
            }
            if (_city.CityState == PurchasingCityState.Speeding && _city.CityTimeStamp != -1 && _city.CityTimeStamp <= _now)
            {
                return true;
            }
        }
        return false;
    }
}
