using System.Collections.Generic;

/// <summary>
/// Per order level, the chances used when new orders are drawn: which city, and single or mixed.
/// </summary>
[System.Serializable]
public class OrderFlashProbabilityCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class FlashProbability
    {
        public List<float> _cityProbability = new List<float>();
        public List<float> _mixAndSingleProbability = new List<float>();
    }

    public List<FlashProbability> _flashProbability = new List<FlashProbability>();
}
