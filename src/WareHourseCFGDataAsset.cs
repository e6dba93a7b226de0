using System.Collections.Generic;

/// <summary>
/// Warehouse levels: capacity, the gold to reach the next level, and how much a forced store
/// cuts back.
/// </summary>
[System.Serializable]
public class WareHourseCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class WareHourseCfg
    {
        public int _warehouseCapacity;
        public int _UpgradeCost;
        public int _numberOfStuffed;
    }

    public List<WareHourseCfg> _wareHourseCfgs = new List<WareHourseCfg>();
}
