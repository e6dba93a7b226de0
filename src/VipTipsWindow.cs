/*
 * VIP notice panel with a light object that a tween, started in Start, spins without end. Opening
 * plays the VIP sound, shows the mask and main objects and connects the confirm button; confirming
 * hides them, removes the listeners and pauses the spin.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VipTipsWindow : MonoBehaviour
{
    public GameObject _mainObj;
    public GameObject _maskObj;
    public Button _btnConfirm;
    public Transform guang;
    private Tween tween;
    private void Start()
    {
        // One full 360° turn every 1.5 s at linear speed, restarting forever because loops is -1;
        // FastBeyond360 lets the rotation go past a full turn instead of taking the shortest path.
        tween = guang.DORotate(Vector3.forward * 360f, 1.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }
    public void OpenWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioBecameVip();
        HCUtils.Show(_maskObj);
        HCUtils.Show(_mainObj);
        CaptureWindow();
    }

    void CloseWindow()
    {
        HCUtils.Hide(_mainObj);
        HCUtils.Hide(_maskObj);
        ReleaseWindow();
        // Only pauses the tween, so it stays alive with the object.
        tween.Pause();
    }
    void CaptureWindow()
    {
        if (_btnConfirm != null)
        {
            _btnConfirm.onClick?.AddListener(() =>
            {
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                CloseWindow();
            });
        }
    }
    void ReleaseWindow()
    {
        if (_btnConfirm != null)
        {
            _btnConfirm.onClick?.RemoveAllListeners();
        }
    }
}
