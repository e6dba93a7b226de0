/// <summary>
/// 新金戒指玩法: once the task is taken, each part of the ring is set in its place; the last one
/// completes the task, and the window stays open until the reward is taken.
/// </summary>
public class TC_Game0_XinJinJieZhi_EMS : TC_GameBase_Parts_EMS
{
    public void StartTask(AT_IssueTask_XJJZ_EMS comp) => StartParts(comp);
}
