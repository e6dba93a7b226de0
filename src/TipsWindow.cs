/*
 * Confirm/cancel dialog. OpenTipsWindow stores the callbacks, sets the button labels and the
 * visibility of the images and back button, then opens. CaptureWindow connects the stored
 * callbacks to the buttons, and ReleaseWindow clears both callbacks and listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class TipsWindow : HallWindowBase
{
    public Action OnClickCancelButton;
    public Action OnClickConfirmButton;
    /// <summary>
    /// 各种物体
    /// </summary>
    [Header("内容区域")]
    public Image _infoimg;
    public Image _tvImg;
    public Text _mainContent;
    private bool _isHaveCancelButton;
    private bool _isHaveCanfirmButton;
    [Header("游戏物体区域")]
    public Button _cancleBtnGameObject;
    public Button _confirmButtonGameObject;
    /// <summary>
    /// A null confirm action keeps the current confirm callback, which is null after a release,
    /// while a null cancel action falls back to CloseWindow, so cancel always has a handler.
    /// </summary>
    private void SetActionAction(Action _canfirmaction = null, Action _cancleaction = null)
    {
        if (_canfirmaction != null)
            OnClickConfirmButton = _canfirmaction;
        if (_cancleaction == null)
            OnClickCancelButton = CloseWindow;
        else OnClickCancelButton = _cancleaction;
    }
    /// <summary>
    /// Expects each button's first child to carry the Text label.
    /// </summary>
    public void SetFont(Font _font)
    {
        _mainContent.font = _font;
        _cancleBtnGameObject.transform.GetChild(0).GetComponent<Text>().font = _font;
        _confirmButtonGameObject.transform.GetChild(0).GetComponent<Text>().font = _font;
    }
    /// <summary>
    /// TipsWindow打开和Close函数都在基类上
    /// </summary>
    /// <param name="_content"></param>
    /// <param name="_ishavecancel"></param>
    /// <param name="_ishavecanfirm"></param>
    /// <param name="_cancelname"></param>
    /// <param name="_confirmname"></param>
    /// <param name="_canfirmaction"></param>
    /// <param name="_cancleaction"></param>
    /// <param name="_isopeninfoImg"></param>
    /// <param name="_ishaveTvimage"></param>
    public void OpenTipsWindow(string _content, bool _ishavecancel = true, bool _ishavecanfirm = true, string _cancelname = "返回", string _confirmname = "确认", Action _canfirmaction = null, Action _cancleaction = null, bool _isopeninfoImg = true, bool _ishaveTvimage = true, bool _isHaveBackBtn = true)
    {
        // Callbacks are stored before OpenWindow so they are in place when CaptureWindow connects
        // them.
        SetActionAction(_canfirmaction, _cancleaction);
        _cancleBtnGameObject.transform.GetChild(0).GetComponent<Text>().text = _cancelname;
        _confirmButtonGameObject.transform.GetChild(0).GetComponent<Text>().text = _confirmname;
        _cancleBtnGameObject.gameObject.SetActive(_ishavecancel);
        _confirmButtonGameObject.gameObject.SetActive(_ishavecanfirm);
        _infoimg.gameObject.SetActive(_isopeninfoImg);
        _tvImg.gameObject.SetActive(_ishaveTvimage);
        _mainContent.text = _content;
        _btnBack.gameObject.SetActive(_isHaveBackBtn);
        OpenWindow();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        // Old listeners are cleared before adding, and the lambda reads the callback field at
        // click time rather than capturing the delegate.
        if (OnClickCancelButton != null)
        {
            _cancleBtnGameObject.onClick.RemoveAllListeners();
            _cancleBtnGameObject.onClick?.AddListener(() =>
            {
                OnClickCancelButton();
            });
        }

        if (OnClickConfirmButton != null)
        {
            _confirmButtonGameObject.onClick.RemoveAllListeners();
            _confirmButtonGameObject.onClick?.AddListener(() =>
            {
                OnClickConfirmButton();
            });
        }
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        // Clearing both callbacks means the next OpenTipsWindow without a confirm action leaves
        // the confirm button unwired.
        OnClickCancelButton = null;
        OnClickConfirmButton = null;
        _cancleBtnGameObject.onClick?.RemoveAllListeners();
        _confirmButtonGameObject.onClick?.RemoveAllListeners();
    }
}
