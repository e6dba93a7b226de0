using System.Collections.Generic;
using UnityEngine;

// Warehouse data: level, capacity and the count held of each specialty
[System.Serializable]
public class WareHourseDataAsset : BaseLocalData
{
    [InspectorLabelChange("仓库容量")]
    [SerializeField]
    private int warehourseCount;

    [InspectorLabelChange("仓库等级")]
    [SerializeField]
    private int warehourseLevel;

    [InspectorLabelChange("每种特产的数量（下标为特产ID）")]
    [SerializeField]
    private List<int> curObtainWoodsCount;

    #region 属性
    /// <summary>
    /// Capacity. The stored -1 means not set yet; it then reads as the capacity of the current
    /// level from the config.
    /// </summary>
    public int WarehourseCount
    {
        get
        {
            if (warehourseCount != -1)
            {
                return warehourseCount;
            }
            return GetLevelCapacity();
        }
        set => warehourseCount = value;
    }

    public int WarehourseLevel { get => warehourseLevel; set => warehourseLevel = value; }

    public List<int> CurObtainWoodsCount { get => curObtainWoodsCount; set => curObtainWoodsCount = value; }

    /// <summary>
    /// Free space; negative when stock is above capacity.
    /// </summary>
    public int WarehourseRemainingCount
    {
        get { return WarehourseCount - WarehourseUseCount(); }
    }
    #endregion

    public WareHourseDataAsset() : base()
    {
        warehourseCount = -1;
        warehourseLevel = 0;
        curObtainWoodsCount = new List<int>();
    }

    /// <summary>
    /// A copy with its own count list, so changes to it leave the original alone.
    /// </summary>
    public WareHourseDataAsset(WareHourseDataAsset _other) : base()
    {
        warehourseCount = _other.warehourseCount;
        warehourseLevel = _other.warehourseLevel;
        curObtainWoodsCount = new List<int>(_other.curObtainWoodsCount);
    }

    #region 行为
    /// <summary>
    /// Used space: the sum of all held counts.
    /// </summary>
    public int WarehourseUseCount()
    {
        int count = 0;
        for (int i = 0; i < curObtainWoodsCount.Count; ++i)
        {
            count += curObtainWoodsCount[i];
        }
        return count;
    }

    /// <summary>
    /// Count held of a specialty; 0 when never stored.
    /// </summary>
    public int GetItemCount(int _id)
    {
        if (_id < 0 || _id >= curObtainWoodsCount.Count)
        {
            return 0;
        }
        return curObtainWoodsCount[_id];
    }

    /// <summary>
    /// Adds (or with a negative count removes) one specialty, without a capacity check; never below 0.
    /// </summary>
    public void ADDItemsSingle(int _id, int _count)
    {
        if (_id < 0)
        {
            Debug.LogError("Invalid specialty id: " + _id);
            return;
        }
        EnsureSize(_id);
        curObtainWoodsCount[_id] = Mathf.Max(0, curObtainWoodsCount[_id] + _count);
    }

    /// <summary>
    /// Stores what fits, in list order; the overflow comes back as ids and counts (empty when all fit).
    /// </summary>
    public void ReceiptInspection(List<int> _ids, List<int> _counts, out List<int> _remainIDs, out List<int> _remainCounts)
    {
        _remainIDs = new List<int>();
        _remainCounts = new List<int>();
        for (int i = 0; i < _ids.Count && i < _counts.Count; ++i)
        {
            int count = _counts[i];
            if (count <= 0)
            {
                continue;
            }
            int fit = Mathf.Clamp(WarehourseRemainingCount, 0, count);
            if (fit > 0)
            {
                ADDItemsSingle(_ids[i], fit);
            }
            if (count - fit > 0)
            {
                _remainIDs.Add(_ids[i]);
                _remainCounts.Add(count - fit);
            }
        }
    }

    /// <summary>
    /// Stores everything, ignoring capacity.
    /// </summary>
    public void ForciblyStuffIn(List<int> _ids, List<int> _counts)
    {
        for (int i = 0; i < _ids.Count && i < _counts.Count; ++i)
        {
            if (_counts[i] > 0)
            {
                ADDItemsSingle(_ids[i], _counts[i]);
            }
        }
    }

    /// <summary>
    /// Whether every need is covered; repeated ids have their counts summed.
    /// </summary>
    public bool IsSufficientInventory(List<int> _ids, List<int> _counts)
    {
        List<int> needIDs = new List<int>();
        List<int> needCounts = new List<int>();
        for (int i = 0; i < _ids.Count && i < _counts.Count; ++i)
        {
            int index = needIDs.IndexOf(_ids[i]);
            if (index == -1)
            {
                needIDs.Add(_ids[i]);
                needCounts.Add(_counts[i]);
            }
            else
            {
                needCounts[index] += _counts[i];
            }
        }
        for (int i = 0; i < needIDs.Count; ++i)
        {
            if (GetItemCount(needIDs[i]) < needCounts[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Removes the counts; a short stock stops at 0.
    /// </summary>
    public void DeductItems(List<int> _ids, List<int> _counts)
    {
        for (int i = 0; i < _ids.Count && i < _counts.Count; ++i)
        {
            if (_counts[i] > 0)
            {
                ADDItemsSingle(_ids[i], -_counts[i]);
            }
        }
    }

    /// <summary>
    /// Whether one specialty is covered; _needCount is the shortfall, 0 when covered.
    /// </summary>
    public bool IsareEnoughItems(int _id, int _count, out int _needCount)
    {
        int have = GetItemCount(_id);
        if (have >= _count)
        {
            _needCount = 0;
            return true;
        }
        _needCount = _count - have;
        return false;
    }

    /// <summary>
    /// Ids held that no current order needs (the save's OrderDataAsset).
    /// </summary>
    public List<int> GetOrderNotRequiredIDs()
    {
        OrderDataAsset orderData = MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        List<int> ret = new List<int>();
        for (int i = 0; i < curObtainWoodsCount.Count; ++i)
        {
            if (curObtainWoodsCount[i] > 0 && !orderData.GetOrderIsNeedThisItems(i))
            {
                ret.Add(i);
            }
        }
        return ret;
    }

    /// <summary>
    /// Empties one specialty; _allCount is what was held.
    /// </summary>
    public void DeductItemsSingleAllCount(int _id, out int _allCount)
    {
        _allCount = GetItemCount(_id);
        if (_allCount > 0)
        {
            curObtainWoodsCount[_id] = 0;
        }
    }
    #endregion

    /// <summary>
    /// Capacity of the current level from the config; 0 when the config is missing.
    /// </summary>
    private int GetLevelCapacity()
    {
        WareHourseCFGDataAsset cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<WareHourseCFGDataAsset>();
        if (cfg == null || cfg._wareHourseCfgs.Count == 0)
        {
            return 0;
        }
        int level = Mathf.Clamp(warehourseLevel, 0, cfg._wareHourseCfgs.Count - 1);
        return cfg._wareHourseCfgs[level]._warehouseCapacity;
    }

    /// <summary>
    /// Pads the count list with zeros so that _id is a valid index.
    /// </summary>
    private void EnsureSize(int _id)
    {
        while (curObtainWoodsCount.Count <= _id)
        {
            curObtainWoodsCount.Add(0);
        }
    }
}
