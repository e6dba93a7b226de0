using System.Collections.Generic;

/// <summary>
/// Per order level, the chance of each fee multiple.
/// </summary>
[System.Serializable]
public class OrderProbabilityCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class ProbabilityItem
    {
        public float _OrderProbability;
        public int _OrderMultiple;
    }

    [System.Serializable]
    public class ProbabilityCfg
    {
        public List<ProbabilityItem> _probilityItems = new List<ProbabilityItem>();
    }

    public List<ProbabilityCfg> _probabilityCfgs = new List<ProbabilityCfg>();
}
