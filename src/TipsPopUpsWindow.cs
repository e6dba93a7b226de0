/*
 * Short tip popup: either overload sets the text and font, given directly or looked up by a
 * localized ID, then subscribes CloseWindow to OnWindowOpen and opens with a tip sound.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipsPopUpsWindow : HallWindowBase
{

    public Text _infoContent;

    public void ShowTipsPopUpsWindow(string _infos,Font font)
    {
        _infoContent.text = _infos;
        _infoContent.font = font;
        OnWindowOpen += CloseWindow;
        OpenWindow();
    }
    public void ShowTipsPopUpsWindow(int infoID)
    {
        var info = MonoSingleton<CFGMananger>.Instance.GetDynamicText(infoID);
        _infoContent.text = info.Item1;
        _infoContent.font = info.Item2;
        OnWindowOpen += CloseWindow;
        OpenWindow();
    }
    protected override void OpenWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioTips();
        base.OpenWindow();
    }
}
