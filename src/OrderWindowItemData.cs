/*
 * Holds one order's generated data for the scroll list. The constructor fetches the saved
 * warehouse and order data plus the order and probability configs, then ConstructOneself rolls the
 * fee and copies the needed wood ids and counts from the order config. The fee is a random value
 * between the config's min and max, multiplied by a multiple picked by weighted chance for the
 * order's level. IsCompleted re-checks warehouse stock on every read, SaveState records a state in
 * the saved list, and DeductionWarehouseitems removes the needed items.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderWindowItemData : IScrollViewItemDataBase
{

    public int _itemID
    {
        get; set;
    }
    public int _itemIndex
    {
        get; set;
    }
    public WareHourseDataAsset _wareHourseData;
    private OrderDataAsset _orderData;
    private OrderCFGDataAsset _orderCfg;
    private OrderProbabilityCFGDataAsset _probabilityCfg;
    public int _headId;

    private bool _isCompleted;  //这个订单是否已经完成



    //订单ID，期望奖励 , 要什么木材

    private int _levle;
    // 获得这个订单的前提条件，
    public int _orderFee
    {
        get; private set;
    }
    public List<int> _needItems
    {
        get; private set;
    }
    public List<int> _needItemsCount
    {
        get; private set;
    }
    public int _orderType
    {
        get; private set;
    }
    /// <summary>
    /// Reading has a side effect: it refreshes _isCompleted from current stock, so a value set
    /// through the setter lasts only until the next read.
    /// </summary>
    public bool IsCompleted
    {
        get
        {
            FlashData();
            return _isCompleted;
        }
        private set
        {
            _isCompleted = value;
        }
    }
    public OrderWindowItemData(int orderItemID, int _levle1,int _hid)
    {
        _itemID = orderItemID;
        _levle = _levle1;
        _headId = _hid;
        _wareHourseData = DataManager.Instance.localSaveStruct.WareHourseDataAsset;
        _orderData = DataManager.Instance.localSaveStruct.OrderDataAsset;
        _orderCfg = CFGMananger.Instance.GetGameCFG<OrderCFGDataAsset>();
        _probabilityCfg = CFGMananger.Instance.GetGameCFG<OrderProbabilityCFGDataAsset>();
        _needItems = new List<int>();
        _needItemsCount = new List<int>();
        ConstructOneself(_itemID);
    }


    public void ConstructOneself(int _id)
    {
        // Integer Random.Range excludes the max, so min 100 and max 200 give 100 to 199.
        _orderFee = UnityEngine.Random.Range(_orderCfg._allOrderCfgs[_id]._minRemuneration, _orderCfg._allOrderCfgs[_id]._maxRemuneration);
        //而赏金应该是在这里才随机生成的！
        //奖励的倍数概率
        List<float> _chance = new List<float>();
        int _multiple = 0;
        for (int i = 0; i < _probabilityCfg._probabilityCfgs[_levle]._probilityItems.Count; i++)
        {
            _chance.Add(_probabilityCfg._probabilityCfgs[_levle]._probilityItems[i]._OrderProbability);
        }

        // Yields the index of the chosen weight; only indices 0 to 2 set a multiple, and any other
        // value leaves _multiple at 0, making the fee 0.
        int _signNum = ExpandCommon.RadomForProbability(_chance);

        switch (_signNum)
        {
            case 0:
                _multiple = _probabilityCfg._probabilityCfgs[_levle]._probilityItems[0]._OrderMultiple;
                break;
            case 1:
                _multiple = _probabilityCfg._probabilityCfgs[_levle]._probilityItems[1]._OrderMultiple;
                break;
            case 2:
                _multiple = _probabilityCfg._probabilityCfgs[_levle]._probilityItems[2]._OrderMultiple;

                break;
        }

        // For example, a base of 150 with multiple 2 becomes a fee of 300.
        _orderFee *= _multiple;
        //赏金就已经生成
        List<int> _tempList = new List<int>();
        // Ids and counts are copied in the same config order, so _needItems[i] pairs with
        // _needItemsCount[i].
        for (int i = 0; i < _orderCfg._allOrderCfgs[_id]._orderItems.Count; i++)
        {
            _tempList.Add(_orderCfg._allOrderCfgs[_id]._orderItems[i]._orderItemID);
        }
        _needItems.Clear();
        _needItems.AddRange(_tempList);
        _tempList.Clear();

        for (int i = 0; i < _orderCfg._allOrderCfgs[_id]._orderItems.Count; i++)
        {
            _tempList.Add(_orderCfg._allOrderCfgs[_id]._orderItems[i]._orderItemCoutn);
        }
        _needItemsCount.Clear();
        _needItemsCount.AddRange(_tempList);
        _orderType = _orderCfg._allOrderCfgs[_id]._orderType;
        IsCompleted = false;
    }
    public int GetIndex()
    {
        return _itemIndex;
    }
    public int GetItemID()
    {
        return _itemID;
    }


    public void FlashData()
    {
        if (_wareHourseData.IsSufficientInventory(_needItems, _needItemsCount))
        {
            _isCompleted = true;
        }
        else
        {
            _isCompleted = false;
        }
    }
    public void SaveState(OrderItemState _state)
    {
        // An index beyond the saved state list is not recorded.
        if (_orderData.OrdersStates.Count > _itemIndex)
        {
            _orderData.OrdersStates[_itemIndex] = _state;
        }

    }


    public void DeductionWarehouseitems()
    {
        _wareHourseData.DeductItems(_needItems, _needItemsCount);
    }
}
