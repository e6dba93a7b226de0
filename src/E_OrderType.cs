/// <summary>
/// Which level a new order is drawn from: the next city's, the current city's, or the previous
/// city's; the last three are not drawn yet.
/// </summary>
public enum E_OrderType
{
    LevelUp = 0,
    Normal = 1,
    DownType = 2,
    UpType,
    Box,
    MysteryBrand,
}
