using System.Collections.Generic;

/// <summary>
/// All orders by id, and per order level the ids of its single-goods and mixed orders.
/// </summary>
[System.Serializable]
public class OrderCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class OrderRef
    {
        public int _orderID;
    }

    [System.Serializable]
    public class LevelOrders
    {
        public List<OrderRef> _singleOrders = new List<OrderRef>();
        public List<OrderRef> _mixOrders = new List<OrderRef>();
    }

    public List<OrderCFG> _allOrderCfgs = new List<OrderCFG>();
    public List<LevelOrders> _allLevelOrder = new List<LevelOrders>();
}
