/*
 * On Start, loops a linear yoyo tween forever, moving the object by _yOffset on Y over 0.8 seconds
 * and back.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 出现上下浮动的动画
/// </summary>
public class P_FloatAni : MonoBehaviour
{
    public float _yOffset;

    void Start()
    {
        //按钮上下浮动
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0, transform.DOBlendableMoveBy(new Vector2(0f, _yOffset), 0.8f));
        sequence.SetLoops(-1, LoopType.Yoyo);
        sequence.SetEase(Ease.Linear);
    }

    void Update()
    {
        
    }
}
