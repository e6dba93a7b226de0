using System.Collections.Generic;

/// <summary>
/// Cities on the map, indexed by city id.
/// </summary>
[System.Serializable]
public class MapCFGDataAsset : BaseCFG
{
    public List<MapCFG> _mapCfgs = new List<MapCFG>();
}
