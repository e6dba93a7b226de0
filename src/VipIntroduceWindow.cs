/*
 * Standalone VIP introduction panel. OpenWindow plays a click sound, shows the mask and main
 * objects, and attaches the back button listener; the back button hides both and removes its
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipIntroduceWindow : MonoBehaviour
{
    public GameObject _mainObj;
    public GameObject _maskObj;
    public Button _btnBack;

    public void OpenWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        HCUtils.Show(_maskObj);
        HCUtils.Show(_mainObj);
        CaptureWindow();
    }

    void CloseWindow()
    {
        HCUtils.Hide(_mainObj);
        HCUtils.Hide(_maskObj);
        ReleaseWindow();
    }
    void CaptureWindow()
    {
        if (_btnBack != null)
        {
            // Added on each open and removed on each close, so repeated opens do not stack
            // listeners.
            _btnBack.onClick?.AddListener(() =>
            {
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                CloseWindow();
            });
        }
    }
    void ReleaseWindow()
    {
        if (_btnBack != null)
        {
            _btnBack.onClick?.RemoveAllListeners();
        }
    }
}
