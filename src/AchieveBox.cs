/// <summary>
/// What PassCollectBox.GotAchieveItem answers when a task's achievement item is put into the
/// level's collect box: whether it went in (false when no slot was free).
/// </summary>
public struct AchieveBox
{
    private bool isGot;

    public static implicit operator AchieveBox(bool isGot) => new AchieveBox { isGot = isGot };

    public static bool operator !(AchieveBox box) => !box.isGot;
}
