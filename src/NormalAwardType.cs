/// <summary>
/// Sign-in reward types; also the index into the reward icons and texts.
/// </summary>
public enum NormalAwardType
{
    金币 = 0,
    体力 = 1,
    临时工 = 2,
    订单 = 3,
}
