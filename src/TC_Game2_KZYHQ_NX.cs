/// <summary>
/// The KZYHQ pop-up (game 2): the six desks that the task's items are placed on (each desk's button
/// calls the task's Z_ClickDesk with its index). Its close button is hidden from the task's
/// completion until the reward is got.
/// </summary>
public class TC_Game2_KZYHQ_NX : BaseGamePanel
{
}
