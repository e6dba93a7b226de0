/*
 * Plays a pooled found-item flash. Play resets the transform and sizes the sprite, then runs one
 * DOTween sequence that pops the sprite in, steps through the uvs frames and fades it out. When
 * the sequence ends, the optional callback runs and the object returns to its pool.
 */
using UnityEngine;
using DG.Tweening;

public class ATFoundEffect : PoolCaCheElement
{
    public Transform uvTran;
    public SpriteRenderer uvSR;
    public Sprite[] uvs;

    private Sequence seq;

    public float duration = 0.5f;

    private float rate = 0.2f;

    public Vector2 sizeOffset = Vector2.zero;

    int nowUvIndex;

    int maxUvIndex;

    public void Play(Vector2 sizeData, int _sortingOrder, TweenCallback _endCallback = null)
    {
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        // The size is a square on the larger side plus sizeOffset: sizeData (2, 3) with offset
        // (0.1, 0.1) gives (3.1, 3.1).
        uvSR.size = Vector2.one * Mathf.Max(sizeData.x,sizeData.y) + sizeOffset;
        uvSR.sortingOrder = _sortingOrder;

        nowUvIndex = 0;
        maxUvIndex = uvs.Length-1;
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        uvSR.sprite = uvs[0];
        uvTran.localScale=Vector3.zero;
        HCUtils.Alpha(uvSR,0);
        seq.Insert(0,uvTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        seq.Insert(0,uvSR.DOColor(Color.white,0.4f));
        seq.Insert(0.4f,uvSR.DOColor(HCUtils.alpha0Color,0.1f));
        // An int tween runs from 0 to the last frame index over 0.5s, and each update shows
        // uvs[nowUvIndex], so uvs needs at least one sprite.
        seq.Insert(0,DOTween.To(()=>nowUvIndex,value=>nowUvIndex=value,maxUvIndex,0.5f).SetEase(Ease.Linear).OnUpdate(
            () =>
            {
                uvSR.sprite = uvs[nowUvIndex];
            }));
        
        seq.OnComplete(()=>
        {
            _endCallback?.Invoke();
            InPool();
        });
    }
}
