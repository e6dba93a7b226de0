/*
 * Switches a trigger element's marks. TriggerTask swaps TMark for EMark, EndTask shrinks EMark and
 * then pops QMark in through a DOTween sequence, and HideAllMark hides all four marks.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

public class AT_TriggerElement_SCBGL_HZ : AT_TriggerElement
{
    Sequence seq;

    /// <summary>
    /// 任务开始
    /// </summary>
    public void TriggerTask()
    {
        HCUtils.Hide(TMark);
        HCUtils.Show(EMark);


    }

    /// <summary>
    /// 任务结束
    /// </summary>
    public void EndTask()
    {
        seq = DOTween.Sequence();

        // QMark starts at zero scale before it is shown, so the second tween grows it from nothing
        // instead of flashing it at full size.
        QMark.transform.localScale = Vector3.zero;
        HCUtils.Show(QMark.gameObject);
        seq.Append(EMark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack))
            .Append(QMark.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack));

    }

    public void HideAllMark()
    {
        HCUtils.Hide(EMark);
        HCUtils.Hide(QMark);
        HCUtils.Hide(WMark);
        HCUtils.Hide(TMark);
    }
}
