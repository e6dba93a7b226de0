/// <summary>
/// One city on the map: its names, the exploration threshold of its reward box and its total.
/// </summary>
[System.Serializable]
public class MapCFG
{
    public string _mapName;
    public string _mapProvinceName;
    public int _unlockThreshold;
    public int _maxCount;
}
