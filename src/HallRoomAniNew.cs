/*
 * Moves a hall ScrollRect between its horizontal ends. The Action overloads tween there over 0.3
 * seconds and then run the callback; the parameterless ones jump there at once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HallRoomAniNew : ItemAni
{
	public ScrollRect _hallScroll;

	public override void Bron()
	{
	}

	public override void PlayShow(Action _actionA)
	{
		// Killing the opposite sequence stops a running back tween from fighting this one over the
		// scroll position.
		_seq_back?.Kill();
		_seq = DOTween.Sequence();
		_seq.Append(_hallScroll.DOHorizontalNormalizedPos(0f, 0.3f));
		_seq.OnComplete(delegate
		{
			if (_actionA != null)
			{
				_actionA();
			}
		});
	}

	public override void PlayBack(Action _action)
	{
		_seq?.Kill();
		_seq_back = DOTween.Sequence();
		_seq_back.Append(_hallScroll.DOHorizontalNormalizedPos(1f, 0.3f));
		_seq_back.OnComplete(delegate
		{
			if (_action != null)
			{
				_action();
			}
		});
	}

	public override void PlayShow()
	{
		_hallScroll.normalizedPosition = Vector2.zero;
	}

	public override void PlayBack()
	{
		_hallScroll.normalizedPosition = Vector2.one;
	}
}
