/*
 * Plays a tip pop-up animation and ignores new show requests while one is still running.
 */
using DG.Tweening;
using GameHallProject.GuideSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipsPopUpsWindowAni : ItemAni
{
    public Transform
        _mainTransform;

    public CanvasGroup
        _cavasGroup;

    private bool
        _isCanClick = true;

    public override void Bron()
    {
        // Starts the panel one screen width to the left and clears _isCanClick until the sequence
        // finishes.
        _mainTransform.localPosition = new Vector3(-Screen.width, 0);

        _isCanClick = false;
    }

    public override void PlayShow(Action _actionA)
    {
        if (_isCanClick == false)
        {
            return;
        }

        _seq = DOTween.Sequence();
        _seq.AppendCallback(() =>
        {
            Bron();
        });

        // Timeline: a 0.3 s slide to x 0 while fading in, a 1 s hold, then 0.3 s rising to y 100
        // while fading out, 1.6 s in all.
        _seq.Append(_mainTransform.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack));
        _seq.Join(_cavasGroup.DOFade(1, 0.3f));


        _seq.AppendInterval(1);

        _seq.Append(_mainTransform.DOLocalMoveY(100, 0.3f));
        _seq.Join(_cavasGroup.DOFade(0, 0.3f));
        _seq.OnComplete(() =>
        {
            _actionA?.Invoke();

            _isCanClick = true;
            _cavasGroup.alpha = 0;
        });

    }

    public override void PlayBack(Action _action)
    {
        base.PlayBack(_action);

        _action?.Invoke();
    }
}
