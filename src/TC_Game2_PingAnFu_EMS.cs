/// <summary>
/// 平安符玩法: once the task is taken, each charm of the amulet is hung in its place; the last one
/// completes the task, and the window stays open until the reward is taken.
/// </summary>
public class TC_Game2_PingAnFu_EMS : TC_GameBase_Parts_EMS
{
    public void TiggerTask(AT_IssueTask_PAF_EMS comp) => StartParts(comp);
}
