/*
 * One selectable staff portrait for PuschasingStaffService. InitStaff stores the id, index and
 * service, sets the sprite, clears _isShow and rebinds the button. A click hands this item to
 * AddStaff only once until InitStaff clears _isShow again, and Btn_ClickNoSound does the same
 * without the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// StaffItem项目
/// </summary>
public class StaffItem : MonoBehaviour
{
    public Image _image;
    public Button _clickButton;

    PuschasingStaffService _puschasingStaff;

    public int _staffItemIndex;

    [HideInInspector]
    public bool _isShow;

    public bool _isCanUse;

    [HideInInspector]
    public int _staffID;

    public void InitStaff(Sprite _sp, PuschasingStaffService _service, int _index, int _staffid)
    {
        _staffID = _staffid;
        _staffItemIndex = _index;
        _puschasingStaff = _service;
        _image.overrideSprite = _sp;
        _isShow = false;
        _clickButton.onClick?.RemoveAllListeners();
        _clickButton.onClick?.AddListener(Btn_Click);
    }

    public void Btn_Click()
    {
        if (!_isShow)
        {
            _isShow = true;
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            _puschasingStaff.AddStaff(this);
        }
    }

    public void Btn_ClickNoSound()
    {
        if (!_isShow)
        {
            _isShow = true;
            _puschasingStaff.AddStaff(this);
        }
    }

    public void SetCanUse(bool _canuse)
    {
        _isCanUse = _canuse;
        // A staff member who can't be used is hidden by deactivating the whole GameObject.
        this.gameObject.SetActive(_canuse);
    }
}
