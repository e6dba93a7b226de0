/// <summary>
/// The LS pop-ups by their id in the level's SceneGamePanelMananger (TC_Game0_FXSB_LS … TC_Game3_WZJQ_LS).
/// </summary>
public enum E_GamePanelType
{
    Issue_FoXiangShouBan = 0,
    Issue_ZX = 1,
    Issue_YST = 2,
    Issue_WZJQ = 3,
}
