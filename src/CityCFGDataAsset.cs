using System.Collections.Generic;

/// <summary>
/// City unlock data, indexed by city id. LockCount is how many cities the choose area lists.
/// </summary>
[System.Serializable]
public class CityCFGDataAsset : BaseCFG
{
    public int LockCount;
    public List<CityCFG> _cityCfgs = new List<CityCFG>();
}
