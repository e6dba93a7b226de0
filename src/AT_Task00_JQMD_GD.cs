/// <summary>
/// Dial-lock task: its element takes the task and opens game panel 0; the panel completes or fails it.
/// </summary>
public class AT_Task00_JQMD_GD : AT_TaskBase_TC_GD
{
    public Game0_JQMD_GD game;

    protected override int PanelIndex => 0;

    protected override void GameTimeOut() => game.TaskTimeOutFail();
}
