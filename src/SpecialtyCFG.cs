/// <summary>
/// A specialty (collectable goods): names, the city it belongs to and its selling price.
/// </summary>
[System.Serializable]
public class SpecialtyCFG
{
    public string specialtyName;
    public string specialtyDescription;
    public int cityBelongSpecialty;
    public int specialtySellingPrice;
}
