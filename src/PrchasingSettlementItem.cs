/*
 * One purchase-result slot: SetData shows the wood icon and writes the count, and InitItem hides
 * the slot by deactivating the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrchasingSettlementItem : MonoBehaviour
{
    public Image _sourcesImg;       //   用于指向木材来源
    public Text _itemcount;
    [HideInInspector]
    public int _woodid;
    public void ShowItem()
    {
        _sourcesImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the icon is deactivated; the count text keeps its last value.
    /// </summary>
    public void InitItem()
    {
        HideItem();
    }

    public void HideItem()
    {
        _sourcesImg.gameObject.SetActive(false);
    }

    public void SetData(Sprite _sprite, int _count)
    {

        ShowItem();
        _sourcesImg.overrideSprite = _sprite; 
        _itemcount.text = _count.ToString();
    }
}
