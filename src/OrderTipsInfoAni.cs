/*
 * Pops a tip in at an anchored position by scaling it from zero to one, and shrinks it back to
 * zero. Each step takes 0.25 seconds and ends with a callback.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 订单提示动画
/// </summary>
public class OrderTipsInfoAni : ItemAni
{
    

    public override void Bron()
    {
        transform.localScale = Vector3.zero;
    }

    public void InitPos(Vector3 _Pos)
    {
        Debug.Log(_Pos);
        transform.localScale = Vector3.zero;
        // Needs a RectTransform on this object.
        transform.GetComponent<RectTransform>().anchoredPosition3D = _Pos;
    }
    public override void PlayShow(Vector3 _pos,System.Action _actionA)
    {
        _seq_back?.Kill();
        _seq?.Kill();
        _seq = DOTween.Sequence();

        // The position and zero scale are set as the sequence's first step, just before the
        // scale-up.
        _seq.AppendCallback(()=> {
            InitPos(_pos);
        });
        _seq.Append(transform.DOScale(1, 0.25f).SetEase(Ease.OutBack));
        // When ItemPool.ExitPoolAni drives this, _actionA starts the shrink straight away.
        _seq.OnComplete(() => {
            _seq = _seq ?? DOTween.Sequence();

            if (_actionA!=null)
            {
                _actionA.Invoke();
            }

        }) ;

    }

    public override void PlayBack(System.Action _action)
    {
        _seq?.Kill();
        // Any existing back sequence is replaced by a new one.
        _seq_back?.Kill();
        _seq_back= DOTween.Sequence();
        _seq_back.Append(transform.DOScale(0, 0.25f).SetEase(Ease.InBack));
        _seq_back.OnComplete(() =>
        {
            if (_action != null)
            {
                _action.Invoke();
            }
        });

    }
}
