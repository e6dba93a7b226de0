/*
 * A pooled image copy. InitGhost sets its size, tint and sprite, and End fades it to 0 over 0.2s
 * before returning it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GhostEffectModel : PoolCaCheElement
{
    public Image img_Content;
    public void End()
    {
        img_Content.DOFade(0, 0.2f).OnComplete(()=>
        {
            InPool();
        });
    }

    public void InitGhost(Color color, Sprite sprite , Vector2 startSize)
    {
        img_Content.rectTransform.sizeDelta = startSize;
        img_Content.color = color;
        img_Content.sprite = sprite;
    }
}
