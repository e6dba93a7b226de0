/// <summary>
/// A city's unlock cost and the rewards of its exploration box.
/// </summary>
[System.Serializable]
public class CityCFG
{
    public int _cityID;
    public int _unlockCost;
    public int _getGoldCount;
    public int _getPhysicalStrengthCount;
    public int _getRecuritmentCount;
}
