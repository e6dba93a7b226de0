/// <summary>
/// Places an ad is played from, as ADMgr.PlayAD's int adType.
/// </summary>
public enum AdType
{
    Passed = 10,//跳过玩法
    UnlockTask = 13,//解锁任务
}
