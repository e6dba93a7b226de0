/*
 * A hall window whose one button is wired on capture and unwired on release; pressing it logs the
 * entry and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderGoToGameWindow : HallWindowBase
{
    public Button _gotoGameButton;

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _gotoGameButton.onClick?.AddListener(Btn_GotoGame);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _gotoGameButton.onClick?.RemoveAllListeners();
    }

    void Btn_GotoGame()
    {
        Debug.Log("进入激励游戏");
        CloseWindow();
    }
}
