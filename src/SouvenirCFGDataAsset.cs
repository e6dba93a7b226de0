using System.Collections.Generic;

/// <summary>
/// Souvenirs, indexed by absolute souvenir id (15 per city).
/// </summary>
[System.Serializable]
public class SouvenirCFGDataAsset : BaseCFG
{
    public List<SouvenirCFG> _SouvenirCfgs = new List<SouvenirCFG>();
}
