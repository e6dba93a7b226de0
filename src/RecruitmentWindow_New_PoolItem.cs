/*
 * Plays one effect as a DOTween sequence. The item grows in and moves to a waypoint while its
 * label pops up. The label then shrinks, the item flies to the end point and fades out, and the
 * callback runs. OverAni stops a flight early and restores the reset state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
/// <summary>
/// 池子对象
/// </summary>
public class RecruitmentWindow_New_PoolItem : MonoBehaviour
{
    public CanvasGroup _CanvasGroup;

    public Transform _text;

    Sequence _startSeq;

    public void Init(Vector3 _pos)
    {
        transform.localPosition = _pos;
        _CanvasGroup.alpha = 1;
        transform.localScale = Vector3.zero;
        _text.localScale = Vector3.zero;
        _text.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The first position parameter is the waypoint. The steps run 0.35 s together, then 0.35, 0.6
    /// and 0.25 s, for 1.55 s in all.
    /// </summary>
    public void StartAni(Vector3 _startpos, Vector3 _endPos, Action _overAction)
    {
        _startSeq = DOTween.Sequence();
        _startSeq.Append(transform.DOScale(1, 0.3f));
        _startSeq.Join(transform.DOLocalMove(_startpos, 0.35f));
        _startSeq.Join(_text.DOScale(1, 0.35f).SetEase(Ease.OutBack));
        _startSeq.Join(_text.DOLocalMoveY(30, 0.35f).SetEase(Ease.OutBack));

        _startSeq.Append(_text.DOScale(0, 0.35f).SetEase(Ease.OutBack));
        _startSeq.Append(transform.DOLocalMove(_endPos, 0.6f).SetEase(Ease.InBack));
        _startSeq.Append(_CanvasGroup.DOFade(0, 0.25f));

        _startSeq.OnComplete(()=> { _overAction?.Invoke(); });
    }

    /// <summary>
    /// 结束动画
    /// </summary>
    public void OverAni()
    {
        // Killing does not complete the tween, so a flight that is cut short never fires its
        // callback.
        _startSeq?.Kill();
        _CanvasGroup.alpha = 1;
        transform.localScale = Vector3.zero;
        _text.localScale = Vector3.zero;
        _text.localPosition = Vector3.zero;
    }
}
