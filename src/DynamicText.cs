/// <summary>
/// Dynamic text ids of the sign-in window.
/// </summary>
public enum DynamicText
{
    领取 = 30037,
    天 = 30038,
    签到领取 = 30039,
    签到已领取 = 30040,
    第 = 30041,
    金币 = 30042,
    体力 = 30043,
    临时工 = 30044,
    详单 = 30045,
    已领取 = 30046,
}
