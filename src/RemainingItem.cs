/*
 * One row in the leftover-items list. It holds an item id and count and shows the item's sprite
 * and count text. Init zeroes only the count; the id and displayed text stay until the next
 * SetData.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 没有放入仓库的东西的组件
/// </summary>
public class RemainingItem : MonoBehaviour
{
    public Image _sourceImg;
    public Text _itemcoung;

    public Image _bgImg;

    [HideInInspector]
    public int _id;

    [QHierarchyNullable]
    public int _count;
    public void ShowItem()
    {
        _bgImg.gameObject.SetActive(true);
        _sourceImg.gameObject.SetActive(true);
    }

    public void HideItem()
    {
        _bgImg.gameObject.SetActive(false);
        _sourceImg.gameObject.SetActive(false);
    }

    public void Init()
    {
        _count = 0;
    }

    public void SetData(Sprite _sprite, int _count, int _idd)
    {
        _id = _idd;
        // The parameter shadows the field, so this. is needed to write the field.
        this._count = _count;
        ShowItem();
        _sourceImg.overrideSprite = _sprite;
        _itemcoung.text = _count.ToString();
    }
}
