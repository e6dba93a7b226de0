/*
 * Drives one wanted-wood icon inside an order row. SetData shows the wood's sprite and a progress
 * string, with a green outline when the requirement is met and a red one otherwise. A tap fills a
 * popup with the specialty name and its city, then plays a DOTween sequence that scales the popup
 * in, holds it for three seconds and scales it out. The owning OrderWindowItem remembers the last
 * tapped icon in _tempItem, so a new tap closes the previous icon's popup before opening its own.
 * Init must run first, because it wires the button and fetches the OrderWindow used for config
 * lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
public class OrderWantItem : MonoBehaviour
{
    public Image _sourceImg;      // 代表木材的图片
    public Image _selectImg;      // 代表被选中后的图片
    public Text _schedule;
    public NicerOutline _NicerOutline;
    public int _woodID;         //木材ID

    public Button _clickButton;
    /// <summary>
    /// Read by OrderWindowItem when counting met requirements and when choosing the first unmet
    /// wood's city.
    /// </summary>
    public bool _isCompleted;       // 这个木材物品是否已经收集了
    private OrderWindow _orderWindow;
    public Text _introductionInfo;          // 对应的文本介绍信息
    public Transform _introductionTrna;     // 对应的背景信息 
    public UnityEngine.UI.HorizontalLayoutGroup _Horizontal;      //横向组对象

    [Header("外部引用")]
    public OrderWindowItem _WindowItem;        // 指向自己的订单项
                                               //------------------------------------------------------------------表现赋值
                                               //图标，颜色，文本值  。 图片大小等  
    private bool _iscnaShow;


    //------------------------------------------------------动画方面
    private bool _is_show;    // 表示正在进行显示动画
    /// <summary>
    /// _is_show and _is_close change together; PlayShow starts only from the closed state, and both
    /// tween completions return to it.
    /// </summary>
    private bool _is_close;   // 表示正在隐藏动画   

    public Sequence _showTween;
    public Tween _hideTween;

    /// <summary>
    /// Disabling and then re-enabling the layout group makes Unity lay out its children again.
    /// </summary>
    private void FlashHorizontal()
    {
        _Horizontal.enabled = false;
        _Horizontal.enabled = true;
    }

    public void Init(OrderWindowItem _item)
    {
        // -1 marks an icon without a wood; GetFirstTimeGoCityID in the row skips such icons.
        _woodID = -1;
        _isCompleted = false;
        _iscnaShow = false;
        _WindowItem = _item;
        // Removing listeners first stops repeated Init calls from registering Btn_Click more than
        // once.
        _clickButton.onClick?.RemoveAllListeners();
        _clickButton.onClick?.AddListener(Btn_Click);
        _orderWindow = HallRoomBuilder.instance.GetOrderWindow();
        HideItem();
        HideSelectImg();

        //-------初始化该节点所需要的动画表现
        _is_show = false;
        _is_close = true;
        // The popup starts at zero scale, matching the closed flags set just above.
        _introductionTrna.localScale = Vector3.zero;
    }

    public void SetData(int _wantitemid, Sprite _sprite, string _sche, bool _complete)
    {
        ShowItem();
        _woodID = _wantitemid;
        _sourceImg.overrideSprite = _sprite;
        _schedule.text = _sche;
        _iscnaShow = true;
        if (_complete)
        {
            // Colour channels are 0–255 values divided by 255: dark green marks a met requirement,
            // red an unmet one.
            _NicerOutline.effectColor = new Color(13.0f / 255, 89.0f / 255, 0);
        }
        else
        {
            _NicerOutline.effectColor = new Color(193.0f / 255, 13.0f / 255, 0);
        }
        _isCompleted = _complete;
    }
    public void ShowItem()
    {
        // Showing and hiding use scale instead of SetActive, so the image's activeSelf, which
        // Btn_Click tests, is not changed here.
        _sourceImg.transform.localScale = Vector3.one;
        _schedule.transform.localScale = Vector3.one;
    }
    public void HideItem()
    {
        _sourceImg.transform.localScale = Vector3.zero;
        _schedule.transform.localScale = Vector3.zero;
    }
    public void ShowSelectImg()
    {

        _selectImg.transform.localScale = Vector3.one;
    }

    public void HideSelectImg()
    {

        _selectImg.transform.localScale = Vector3.zero;
    }
    public void Btn_Click()
    {
        if (!_iscnaShow)
        {
            return;
        }
      if (_sourceImg.gameObject.activeSelf)
        {
            // The wood id indexes the specialty config, and that specialty's city then indexes the
            // map config to name the producing place.
            SpecialtyCFG _specialCfg = _orderWindow._specialtyCfg._SpecialtyCfgs[_woodID];
            MapCFG _mapCfg = _orderWindow._mapCfg._mapCfgs[_specialCfg.cityBelongSpecialty];
            var textInfoTupel = CFGMananger.Instance.GetDynamicText(new int[] { 30017, 30018 });
            _introductionInfo.font = textInfoTupel.Item2;
            _introductionInfo.text = textInfoTupel.Item1[0] + _specialCfg.specialtyName + "\n" + textInfoTupel.Item1[1] + (_mapCfg._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).Item1) ? _mapCfg._mapName : _mapCfg._mapProvinceName);
            // With no popup open in this row the icon simply shows; otherwise the previous icon's
            // popup is hidden first, then this icon becomes the remembered one.
            if (_WindowItem._tempItem == null)
            {
                _WindowItem._tempItem = this;
                PlayShow();
            }
            else
            {
                _WindowItem._tempItem.PlayBack();
                _WindowItem._tempItem = this;
                PlayShow();
            }
        }

    }

    public void PlayShow()
    {
        // Kill(true) completes a pending hide immediately, so its callback resets the flags to
        // closed before the check below.
        _hideTween?.Kill(true);
        if (!_is_show && _is_close)
        {
            ShowSelectImg();
            _is_show = true;
            _is_close = false;
            _showTween = DOTween.Sequence();
            _showTween.Append(_introductionTrna.DOScale(1, 0.25f).SetEase(Ease.OutBack));
            _showTween.AppendInterval(3f);
            _showTween.Append(_introductionTrna.DOScale(0, 0.25f).SetEase(Ease.InBack));
            _showTween.OnComplete(() =>
            {
                _is_close = true;
                _is_show = false;
                HideSelectImg();
            });
        }
    }
    public void PlayBack(float _delayTime = 0)
    {
        // Kill(false) stops the show sequence without its completion callback, so the flags are
        // reset by this tween's own OnComplete after the 0.25 s shrink plus any delay.
        _showTween?.Kill(false);
        _hideTween = _introductionTrna.DOScale(0, 0.25f).SetEase(Ease.InBack).SetDelay(_delayTime).OnComplete(() =>
        {
            _is_close = true;
            _is_show = false;
            HideSelectImg();
        });
    }
}
