/// <summary>
/// Mini-game pop-ups by their id in the level's SceneGamePanelMananger (the number in the panel's name).
/// </summary>
public enum GamePanelState
{
    ACT2_BaseTaskTC = 2,
}
