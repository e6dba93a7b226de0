/*
 * One assignment slot. ShowStaff fills it with a StaffItem's sprite and a pooled animated
 * StaffItemDragin, each only if that part is empty. Btn_Click, also bound to the slot's button,
 * empties it: it restores the staff's list image to white, returns the dragin to the service's
 * pool and refreshes the info text. The _isplay flag only decides whether the button sound plays,
 * which lets the service clear slots silently.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StaffShowItem : MonoBehaviour
{
    public Image _staffshowSp;

    public Button _clickButton;

    public PuschasingStaffService _staffService;

    [HideInInspector] public StaffItem _item;

    [HideInInspector] public StaffItemDragin _ItemDragin;

    private void Start()
    {
        _clickButton.onClick?.RemoveAllListeners();
        _clickButton.onClick?.AddListener(() => { Btn_Click(); });
    }

    public void ShowStaff(StaffItem _sitem, StaffItemDragin _staff)
    {
        if (_item == null)
        {
            _item = _sitem;
            _staffshowSp.gameObject.SetActive(true);
            _staffshowSp.overrideSprite = _sitem._image.overrideSprite;
        }

        if (_ItemDragin == null)
        {
            _ItemDragin = _staff;
            _ItemDragin.transform.SetParent(transform);
            _ItemDragin.transform.localScale = Vector3.one;
            // Centres the dragin in the slot.
            _ItemDragin.transform.GetComponent<RectTransform>().anchoredPosition3D =
                new Vector3(0, 0, 0);
        }
    }

    public void Btn_Click(bool _isplay = true)
    {
        Debug.Log("取消");
        if (_item != null)
        {
            _item._image.color = Color.white;
            _item._isShow = false;
        }

        if (_ItemDragin != null)
        {
            if (_isplay)
            {
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            }

            _staffService.OverDothing(_ItemDragin);
        }

        _item = null;
        _ItemDragin = null;
        _staffshowSp.gameObject.SetActive(false);
        _staffService.FLashInfo();
    }
}
