/*
 * Image slot that shows a sprite through overrideSprite and toggles the image object's visibility;
 * Init starts it hidden.
 */
using UnityEngine;
using UnityEngine.UI;


public class PuschasingShowItem : MonoBehaviour
{
    public Image _sourcesImg;

    public void Init()
    {
        HideItem();
    }

    public void SetData(Sprite _sprite)
    {
        _sourcesImg.overrideSprite = _sprite;
        ShowItem();
    }

    public void ShowItem()
    {
        _sourcesImg.gameObject.SetActive(true);
    }

    public void HideItem()
    {
        _sourcesImg.gameObject.SetActive(false);
    }
}
