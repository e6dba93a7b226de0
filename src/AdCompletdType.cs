/// <summary>
/// What a warehouse ad rewards.
/// </summary>
public enum AdCompletdType
{
    Jiuling = 0,//一键出售
}
