/// <summary>
/// Where a warehouse ad is played from.
/// </summary>
public enum AdPointType
{
    _langanqi = 14,//仓库
}
