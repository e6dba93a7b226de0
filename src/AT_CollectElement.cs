using DG.Tweening;
using UnityEngine;

/// <summary>
/// The souvenir a task gives when it is done: it pops up, bobs until it is taken, and its click
/// collects it (the task wires that).
/// </summary>
public class AT_CollectElement : IElmement
{
    /// <summary>
    /// Set when the owning task is initialised in this level.
    /// </summary>
    [HideInInspector]
    public bool isInit;

    private Sequence showSeq;
    private Tween floatTween;
    private Vector3 mainStartPos;
    private bool isPosSaved;

    public void Show()
    {
        KillTween();
        if (!isPosSaved)
        {
            mainStartPos = MainObj.transform.localPosition;
            isPosSaved = true;
        }
        gameObject.SetActive(true);
        MainObj.SetActive(true);
        ElementContent.SetBoxState(true);
        ElementContent.SetClickState(true);

        // Pops in, then floats up and down until taken.
        MainObj.transform.localPosition = mainStartPos;
        MainObj.transform.localScale = Vector3.zero;
        showSeq = DOTween.Sequence();
        showSeq.Append(MainObj.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
        showSeq.OnComplete(() =>
        {
            floatTween = MainObj.transform.DOLocalMoveY(mainStartPos.y + 0.1f, 0.8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        });
    }

    public void Hide()
    {
        KillTween();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops the pop and the float, leaving the element where it is at its full size.
    /// </summary>
    public void KillTween()
    {
        if (showSeq != null)
        {
            showSeq.Kill();
            showSeq = null;
        }
        if (floatTween != null)
        {
            floatTween.Kill();
            floatTween = null;
        }
        if (isPosSaved)
        {
            MainObj.transform.localPosition = mainStartPos;
        }
        MainObj.transform.localScale = Vector3.one;
    }

    public void SetLocalPositionZ(float z)
    {
        transform.SetLocalPositionZ(z);
    }

    private void OnDestroy()
    {
        if (showSeq != null) showSeq.Kill();
        if (floatTween != null) floatTween.Kill();
    }
}
