using System.Collections.Generic;

/// <summary>
/// Per city, the length of a purchasing trip (seconds) and the yield growth by trips made.
/// </summary>
[System.Serializable]
public class PurchasingCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class PurchasingCity
    {
        public int _purchasingTime;
        public List<int> _prchasingAbilityGrowth = new List<int>();
    }

    public List<PurchasingCity> _purchasingCitys = new List<PurchasingCity>();
}
