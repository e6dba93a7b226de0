/// <summary>
/// Route task: its element takes the task and opens game panel 1; the panel completes or fails it.
/// </summary>
public class AT_Task01_DWQJD_GD : AT_TaskBase_TC_GD
{
    public Game1_DWQJD_GD game;

    protected override int PanelIndex => 1;

    protected override void GameTimeOut() => game.TaskTimeOutFail();
}
