using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 老板想法泡泡
/// The boss's thought bubble in the recruitment window. The window sets its font and text, resets
/// it with Bron, then pops it in with PlayShow each time it opens.
/// </summary>
public class RecruitmentWindow_New_ThinkInfoAni : ItemAni
{
    /// <summary>
    /// The bubble that pops in.
    /// </summary>
    public Transform _bubbleTran;

    /// <summary>
    /// The bubble's text.
    /// </summary>
    public Text _contentText;

    public void SetFont(Font _font)
    {
        _contentText.font = _font;
    }

    public void SetContent(string _content)
    {
        _contentText.text = _content;
    }

    /// <summary>
    /// Stops a running pop and collapses the bubble to scale 0, ready to pop in.
    /// </summary>
    public override void Bron()
    {
        _seq?.Kill();
        _bubbleTran.localScale = Vector3.zero;
    }

    /// <summary>
    /// Pops the bubble in from scale 0 to 1 over 0.35 s with an overshoot.
    /// </summary>
    public override void PlayShow()
    {
        _seq?.Kill();
        _seq = DOTween.Sequence();
        _seq.Append(_bubbleTran.DOScale(1, 0.35f).SetEase(Ease.OutBack));
    }
}
