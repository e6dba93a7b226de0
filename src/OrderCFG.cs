using System.Collections.Generic;

/// <summary>
/// One order: the goods it wants, its level and type, and its fee range.
/// </summary>
[System.Serializable]
public class OrderCFG
{
    [System.Serializable]
    public class OrderItem
    {
        public int _orderItemID;
        public int _orderItemCoutn;
    }

    public List<OrderItem> _orderItems = new List<OrderItem>();
    public int _orderLevel;
    public int _orderType;
    public int _minRemuneration;
    public int _maxRemuneration;
}
