/*
 * Thumbs-up animation for an order item. Bron collapses it. PlayShow grows it, bounces the small
 * hand, calls the first callback, waits three seconds and then runs PlayBack. PlayBack shrinks it
 * horizontally and calls its callback when done. Each play kills the other sequence first, so the
 * show and return sequences do not overlap. PlayPraiseAni adds a separate hand bounce with
 * particles.
 */
using DG.Tweening;
using UnityEngine;

public class OrderGoodFingerAni : ItemAni
{
    public Transform _fingerInfoTran; //整个手指的动画
    public Transform _smallFingerTran; //小手的默认动画

    public ParticleSystem _AddFingerParticleSystem; //点赞粒子


    public override void Bron()
    {
        // Scaling X and Z to zero with Y at 1 hides it; PlayShow scales every axis back to 1, and
        // PlayBack shrinks only X.
        _fingerInfoTran.localScale = new Vector3(0, 1, 0);
        _AddFingerParticleSystem.Stop();
    }

    public override void PlayShow(System.Action _actionA, System.Action _actionB)
    {
        // Kill(false) stops the return sequence without completing it, so its completion callback
        // does not fire.
        _seq_back?.Kill(false);
        _seq = DOTween.Sequence();
        _seq.Append(_fingerInfoTran.DOScale(1, 0.3f).SetEase(Ease.OutBack));
        _seq.Append(_smallFingerTran.DOLocalMoveY(5, 0.15f)); //小手 默认动画
        _seq.Append(_smallFingerTran.DOLocalMoveY(0.7f, 0.15f));
        _seq.AppendCallback(() => { _actionA?.Invoke(); });
        _seq.AppendInterval(3);
        // The timed return passes _actionB on; calling PlayBack earlier kills this sequence, so
        // its pending callbacks and this return do not run.
        _seq.AppendCallback(() => { PlayBack(_actionB); });
    }

    public override void PlayBack(System.Action _action)
    {
        _seq?.Kill(false);
        _seq_back = DOTween.Sequence();
        _seq_back.Append(_fingerInfoTran.DOScaleX(0, 0.3f).SetEase(Ease.InBack));
        _seq_back.Append(_smallFingerTran.DOLocalMoveY(5, 0.15f));
        _seq_back.Append(_smallFingerTran.DOLocalMoveY(0.7f, 0.15f));
        _seq_back.OnComplete(() => { _action?.Invoke(); });
    }

    public void PlayPraiseAni()
    {
        _AddFingerParticleSystem.Play();
        // The particles stop as soon as the hand reaches the top, at the same moment the downward
        // move starts.
        _smallFingerTran.DOLocalMoveY(5, 0.15f).OnComplete(() => { _smallFingerTran.DOLocalMoveY(0.7f, 0.15f); _AddFingerParticleSystem.Stop(); });
    }
}
