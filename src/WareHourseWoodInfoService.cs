using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 库存信息
/// Info panel of the warehouse: the picture, held count and text (name, province, description) of
/// the selected specialty. Empty until a slot is selected.
/// </summary>
public class WareHourseWoodInfoService : MonoBehaviour
{
    public Image _woodSp;//特产图片
    public Text _woodCountTex;//持有数量
    public Text _woodInfoTex;//名称 省份 描述

    /// <summary>
    /// Hides the picture and empties both texts.
    /// </summary>
    public void ClearContent()
    {
        _woodSp.transform.DOKill();
        _woodSp.gameObject.SetActive(false);
        _woodCountTex.text = "";
        _woodInfoTex.text = "";
    }

    public void SetFont(Font _font)
    {
        _woodCountTex.font = _woodInfoTex.font = _font;
    }

    /// <summary>
    /// Shows the slot's specialty: its picture from the window's sprites, the count the slot holds
    /// and the text the window composed. The picture pops from 0.8 to full size in 0.2 s.
    /// </summary>
    public void SetInfo(WareWoodModule _module, WareHourseWindow _window, string _info)
    {
        _woodSp.overrideSprite = _window._Sprites[_module._woodID];
        _woodSp.gameObject.SetActive(true);
        _woodSp.transform.DOKill();
        _woodSp.transform.localScale = Vector3.one * 0.8f;
        _woodSp.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

        _woodCountTex.text = "x" + _module._woodcount;
        _woodInfoTex.text = _info;
    }
}
