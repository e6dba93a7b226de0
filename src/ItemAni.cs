using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of the show / back animations (hall areas, hall windows, clouds, order flags and tips).
/// Each subclass overrides the forms its owner calls; a form left alone does nothing and does not
/// call its callback (TipsPopUpsWindowAni calls base.PlayBack and then its callback itself).
/// </summary>
public abstract class ItemAni : MonoBehaviour
{
    protected Sequence _seq;        //出场动画
    protected Sequence _seq_back;   //退场动画

    /// <summary>
    /// Puts the animated objects in their start state.
    /// </summary>
    public virtual void Bron() { }

    /// <summary>
    /// Jumps to the shown state with no tween.
    /// </summary>
    public virtual void PlayShow() { }

    /// <summary>
    /// Jumps to the back state with no tween.
    /// </summary>
    public virtual void PlayBack() { }

    /// <summary>
    /// Tweens to the shown state; _actionA when it is shown.
    /// </summary>
    public virtual void PlayShow(Action _actionA) { }

    /// <summary>
    /// Tweens to the shown state; _actionA when it is shown, _actionB when it has gone back by itself.
    /// </summary>
    public virtual void PlayShow(Action _actionA, Action _actionB) { }

    /// <summary>
    /// Shows at _pos; _actionA when it is shown.
    /// </summary>
    public virtual void PlayShow(Vector3 _pos, Action _actionA) { }

    /// <summary>
    /// Tweens to the back state; _action when it is back.
    /// </summary>
    public virtual void PlayBack(Action _action) { }
}
