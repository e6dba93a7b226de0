using System.Collections.Generic;

/// <summary>
/// Specialties, indexed by absolute specialty id (8 per city).
/// </summary>
[System.Serializable]
public class SpecialtyCFGDataAsset : BaseCFG
{
    public List<SpecialtyCFG> _SpecialtyCfgs = new List<SpecialtyCFG>();

    public SpecialtyCFG GetSpeicialtyInfo(int id)
    {
        return _SpecialtyCfgs[id];
    }
}
