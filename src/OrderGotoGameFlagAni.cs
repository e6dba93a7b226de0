/*
 * Animates an enter-game marker between a shrunken closed state and an open state with DOTween
 * sequences. PlayShow opens it, runs _actionA, waits three seconds, then closes it through
 * PlayBack, which runs _actionB at the end. Each of the two methods kills the other's sequence.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 进入游戏标识动画
/// </summary>
public class OrderGotoGameFlagAni : ItemAni
{
    public Transform _mainTran;
    public Transform _sliderTrna;

    public UnityEngine.UI.Image _smallArrow;
    public Transform _finger;

    public override void Bron()
    {
        // Sets the closed state that PlayShow animates from: main object at 0.7 scale, slider
        // collapsed on X, and arrow fully opaque.
        _mainTran.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        _sliderTrna.localScale = new Vector3(0, 1, 1);
        _smallArrow.color = new Color(1, 1, 1, 1);
    }
    public override void PlayShow(System.Action _actionA ,System.Action _actionB )
    {
        _seq_back?.Kill();
        _seq = DOTween.Sequence();
        _seq.Append(_mainTran.DOScale(1, 0.3f).SetEase(Ease.OutBack));
        _seq.Join(_sliderTrna.DOScaleX(1, 0.3f).SetEase(Ease.OutBack));
        _seq.Join(_smallArrow.DOFade(0, 0.3f));
        _seq.Append(_finger.DOLocalMoveY(5, 0.15f));
        _seq.Append(_finger.DOLocalMoveY(0.7f, 0.15f));
        _seq.AppendCallback(()=> {
            if(_actionA!=null)
            {
                _actionA.Invoke();
            }
        });
        // _actionA fires 0.6 seconds in, after the 0.3-second open and two 0.15-second finger
        // moves. The close starts 3 seconds after that.
        _seq.AppendInterval(3);
        _seq.AppendCallback(()=> {
            PlayBack(_actionB);
        });

    }

    public override void PlayBack(System.Action _action)
    {
        // Killing the show sequence cancels its pending auto-close, and _actionA too if it has not
        // fired yet.
        _seq?.Kill();
        _seq_back = DOTween.Sequence();
        _seq_back.Append(_mainTran.DOScale(0.7f, 0.3f).SetEase(Ease.InBack));
        _seq_back.Join(_sliderTrna.DOScaleX(0, 0.3f).SetEase(Ease.InBack));
        _seq_back.Join(_smallArrow.DOFade(1, 0.3f));
        _seq_back.Append(_finger.DOLocalMoveY(5, 0.15f));
        _seq_back.Append(_finger.DOLocalMoveY(0.7f, 0.15f));
        _seq_back.OnComplete(() =>
        {
            if (_action != null)
            {
                _action.Invoke();
            }
        });

    }

    public void PlayPraiseAni()
    {
        _finger.DOLocalMoveY(5, 0.15f).OnComplete(()=> {
            _finger.DOLocalMoveY(0.7f, 0.15f);
        });
    }
}
