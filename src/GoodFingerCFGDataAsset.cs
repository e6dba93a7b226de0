using System.Collections.Generic;

/// <summary>
/// The thumbs-up meter of the order board: the chance of a thumb per order, how the count adds
/// up, and per stage the thumbs needed and the order slots it adds.
/// </summary>
[System.Serializable]
public class GoodFingerCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class FingerCfg
    {
        public int _goodFingerCount;
        public int _addOrderCount;
    }

    public float _goodFingerProbability;
    public GoodFingerAddType _goodFingerAddType;
    public List<FingerCfg> _fingerCfgs = new List<FingerCfg>();
}
