/*
 * Stores the order screen's save state: the current order IDs with their head IDs, states and
 * timestamps, the ad and incentive-game timestamps, and the good-review counters. The query
 * methods resolve each order ID as an index into the order configuration's _allOrderCfgs and walk
 * that order's item list. OrderNeedCityWoods also consults the specialty configuration and the
 * warehouse save to turn summed demand into per-item counts still needed. GetSameOrderIDs and
 * IsHaveSameOrderID both rely on GetOrderCountForID, which counts the occurrences of an ID in
 * ordersIDs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

//订单界面的数据
[System.Serializable]
public class OrderDataAsset : BaseLocalData
{
    [InspectorLabelChange("当前订单的IDs")]
    [SerializeField]
    private List<int> ordersIDs;

    [InspectorLabelChange("当前订单的头像IDs")]
    [SerializeField]
    private List<int> ordersHeadIDs;

    [InspectorLabelChange("当前所有订单的状态")]
    [SerializeField]
    private List<OrderItemState> ordersStates;

    [InspectorLabelChange("当前所有现时订单的时间戳")]
    [SerializeField]
    private List<long> ordersTimeStamps;

    [InspectorLabelChange("下次看广告的时间戳")]
    [SerializeField]
    private long nextViewADTimeStamp;

    [InspectorLabelChange("激励游戏刷新的时间戳")]
    [SerializeField]
    private long incentiveGameTimeStamp;

    [InspectorLabelChange("当前时间内获得的好评数量")]
    [SerializeField]
    private int curGetGoodCount;

    [InspectorLabelChange("激励游戏是否已经开始了")]
    [SerializeField]
    private bool gameIsStart;

    [InspectorLabelChange("当前所有的订单数量")]
    [SerializeField]
    private int curAllOrderCount;

    [InspectorLabelChange("当前已经获得的好评数量")]
    [SerializeField]
    private int curGetGoodFingerCount;


    [InspectorLabelChange("当前获得好评的等级")]
    [SerializeField]
    private int getCurFingerCountLevle;


    [InspectorLabelChange("第一次双倍领取免费")]
    [SerializeField]
    private bool firstDoubleGoldFree;

    public bool FirstDoubleGoldFree
    {
        get { return firstDoubleGoldFree; }
        set { firstDoubleGoldFree = value; }
    }

    public int GETCurFingerCountLevle
    {
        get
        {
            return getCurFingerCountLevle;
        }
        set
        {
            getCurFingerCountLevle = value;
        }
    }

    public int CurAllOrderCount
    {
        get { return curAllOrderCount; }
        set { curAllOrderCount = value; }
    }

    public int CurGetGoodFingerCount
    {
        get { return curGetGoodFingerCount; }
        set { curGetGoodFingerCount = value; }
    }

    public bool GameIsStart
    {
        get { return gameIsStart; }
        set { gameIsStart = value; }
    }

    public long IncentiveGameTimeStamp
    {
        get { return incentiveGameTimeStamp; }
        set { incentiveGameTimeStamp = value; }
    }

    public int CurGetGoodCount
    {
        get { return curGetGoodCount; }
        set { curGetGoodCount = value; }
    }

    public List<int> OrdersHeadIDs { get => ordersHeadIDs; set => ordersHeadIDs = value; }




    /// <summary>
    /// Reads only ordersIDs.Count; the head, state and timestamp lists are not consulted.
    /// </summary>
    public int OrdersCount
    {
        get
        {
            return ordersIDs.Count;
        }
    }

    public List<int> OrdersIDs { get => ordersIDs; set => ordersIDs = value; }
    public List<OrderItemState> OrdersStates { get => ordersStates; set => ordersStates = value; }
    public List<long> OrdersTimeStamps { get => ordersTimeStamps; set => ordersTimeStamps = value; }
    public long NextViewADTimeStamp { get => nextViewADTimeStamp; set => nextViewADTimeStamp = value; }

    public OrderDataAsset() : base()
    {
        // A new save starts with these ten order IDs and ten head IDs. The state and timestamp
        // lists start empty, and curAllOrderCount is set to 10.
        ordersIDs = new List<int> { 1, 0, 2, 3, 4, 5, 4, 3, 2, 0 };
        ordersHeadIDs = new List<int> { 0, 2, 3, 4, 1, 5, 6, 2, 1, 2 };
        ordersStates = new List<OrderItemState>();
        ordersTimeStamps = new List<long>();
        // Both timestamps, and the finger-count level below, start at -1 rather than 0.
        nextViewADTimeStamp = -1;
        incentiveGameTimeStamp = -1;
        curGetGoodCount = 0;
        gameIsStart = false;
        curAllOrderCount = 10;
        curGetGoodFingerCount = 0;
        getCurFingerCountLevle = -1;
        firstDoubleGoldFree = true;
    }

    //得到订单中需要该城市的数量
    public (List<int>, List<int>) OrderNeedCityWoods(int _cityid)
    {
        //得到当前订单表
        OrderCFGDataAsset orderCFGData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>();
        WareHourseDataAsset warehourseData = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        SpecialtyCFGDataAsset specialtyData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();

        // needItems and needCount form the result. The haveCount pair is a working table in which
        // position k in one list matches position k in the other.
        List<int> needItems = new List<int>();
        List<int> needCount = new List<int>();

        List<int> haveCountNeedItems = new List<int>();
        List<int> haveCountNeedCount = new List<int>();

        for (int i = 0; i < ordersIDs.Count; ++i)
        {
            OrderCFG curCFgData = orderCFGData._allOrderCfgs[ordersIDs[i]];

            for (int j = 0; j < curCFgData._orderItems.Count; ++j)
            {
                // Item IDs index _SpecialtyCfgs directly, and only items whose specialty belongs
                // to _cityid are summed.
                if (specialtyData._SpecialtyCfgs[curCFgData._orderItems[j]._orderItemID].cityBelongSpecialty == _cityid)
                {
                    // The first sighting of an item adds a new pair, and later sightings add to
                    // its existing count. Two orders needing item 7, once twice and once three
                    // times, therefore give a single entry of 7 with a count of 5.
                    if (!haveCountNeedItems.Contains(curCFgData._orderItems[j]._orderItemID))
                    {
                        haveCountNeedItems.Add(curCFgData._orderItems[j]._orderItemID);
                        haveCountNeedCount.Add(curCFgData._orderItems[j]._orderItemCoutn);
                    }
                    else
                    {
                        int tempIndex = haveCountNeedItems.IndexOf(curCFgData._orderItems[j]._orderItemID);
                        haveCountNeedCount[tempIndex] += curCFgData._orderItems[j]._orderItemCoutn;
                    }

                }
            }
        }


        if (haveCountNeedItems.Count != haveCountNeedCount.Count)
        {
            Debug.LogError("计算出错，请检查！");
        }
        else
        {
            for (int i = 0; i < haveCountNeedItems.Count; ++i)
            {
                int needC = 0;
                //如果不够
                if (!warehourseData.IsareEnoughItems(haveCountNeedItems[i], haveCountNeedCount[i], out needC))
                {
                    if (needC > 0)
                    {
                        needItems.Add(haveCountNeedItems[i]);
                        needCount.Add(needC);
                    }
                }

            }
        }
        // Returns two parallel lists, which are empty when no order needs items from the city or
        // when every item passes the warehouse check.
        return (needItems, needCount);
    }

    //检查当前所有的订单里面是否有货物
    public bool GetOrderIsNeedThisItems(int _itemid)
    {

        //得到当前订单表
        OrderCFGDataAsset orderCFGData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>();
        WareHourseDataAsset warehourseData = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        SpecialtyCFGDataAsset specialtyData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();

        // Returns at the first order item matching _itemid; how many orders or items match does
        // not change the result.
        for (int i = 0; i < ordersIDs.Count; ++i)
        {
            OrderCFG curCFgData = orderCFGData._allOrderCfgs[ordersIDs[i]];

            for (int j = 0; j < curCFgData._orderItems.Count; ++j)
            {
                if (curCFgData._orderItems[j]._orderItemID == _itemid)
                {
                    return true;
                }
            }
        }
        return false;
    }




    /// <summary>
    /// Counts how many slots in ordersIDs hold _orderID with a linear scan, returning 0 when the ID
    /// is absent.
    /// </summary>
    private int GetOrderCountForID(int _orderID)
    {
        int ret = 0;
        for (int i = 0; i < ordersIDs.Count; ++i)
        {
            if (ordersIDs[i] == _orderID)
            {
                ++ret;
            }
        }
        return ret;
    }

    /// <summary>
    /// Buffer shared by every call to GetSameOrderIDs. Each call clears and refills it, so a list
    /// obtained from an earlier call changes with the next one.
    /// </summary>
    public List<int> _sameOrderIDs = null;

    public List<int> GetSameOrderIDs()
    {
        _sameOrderIDs = _sameOrderIDs ?? new List<int>();
        _sameOrderIDs.Clear();
        //获得
        for (int i = 0; i < ordersIDs.Count; ++i)
        {
            // Every slot whose ID appears at least twice is added, so a repeated ID is listed once
            // per occurrence. The default list 1,0,2,3,4,5,4,3,2,0 yields 0,2,3,4,4,3,2,0.
            if (GetOrderCountForID(ordersIDs[i]) >= 2)
            {
                _sameOrderIDs.Add(ordersIDs[i]);
            }
        }
        return _sameOrderIDs;
    }


    //查看是否存在订单id
    public bool IsHaveSameOrderID(int _id)
    {
        // True when _id occurs anywhere in ordersIDs, even just once.
        return GetOrderCountForID(_id) >= 1;
    }



}
