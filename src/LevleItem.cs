/*
 * Scroll-view item that shows the bound data's item ID as text in _testText on each update.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevleItem : ScrollViewItemBase 
{
    private Sprite _itemSprite;
    private float _itemExploration;

    public Text _testText;

    public override void UpdateSetDataToItem(IScrollViewItemDataBase data)
    {
        int _id = data.GetItemID();
        this._testText.text = _id.ToString();
    }
}
