/*
 * Looping fly-by. Each cycle resets the carrier to startPos, waits 2 seconds and randomly picks
 * what it carries, then flies to stayPos over 5 seconds. It stays 6 seconds with the finish box
 * enabled and the niao shown. Then it shows the dragon, disables the box, flies to endPos over 5
 * seconds, waits 10 seconds and starts again. The finish element is tappable only during the stay.
 */
using DG.Tweening;

using UnityEngine;

public class AT_Task_7DPL_SY : AT_TaskBase
{
    public Transform stayPos;
    public Transform startPos;
    public Transform endPos;
    public GameObject amature;
    public GameObject[] obj_item;
    public GameObject niao;
    public GameObject dragon;

    private Sequence seq;
    public override void Awake()
    {
        base.Awake();
        HCUtils.Hide(this.finishElement.gameObject);
        Fly();
    }

    public override void InitTask()
    {
        base.InitTask();
        this.finishElement.Show();
    }

    void ChooseOneToShow()
    {
        // Half of the cycles carry the finish element; otherwise one of the two items is shown,
        // each 25% of the time.
        if (Random.Range(0, 2) == 0)
        {
            HCUtils.Show(this.finishElement.gameObject);
            HCUtils.Hide(obj_item[0]);
            HCUtils.Hide(obj_item[1]);
        }
        else
        {
            HCUtils.Hide(this.finishElement.gameObject);
            HCUtils.Hide(obj_item[0]);
            HCUtils.Hide(obj_item[1]);
            HCUtils.Show(obj_item[Random.Range(0, 2)]);
        }
    }

    void SetNiaoState(bool isFly)
    {
        if (isFly)
        {
            HCUtils.Hide(niao.gameObject);
            HCUtils.Show(dragon.gameObject);
        }
        else
        {
            HCUtils.Show(niao.gameObject);
            HCUtils.Hide(dragon.gameObject);
        }
    }

    void Fly()
    {
        // Killing the previous sequence keeps a single sequence driving the carrier.
        if (seq != null)
        {
            seq.Kill();
        }
        this.seq = DOTween.Sequence();
        amature.transform.position = startPos.position;
        // The box stays off until the carrier reaches stayPos.
        finishElement.ElementContent.SetBoxState(false);
        this.seq.AppendInterval(2).AppendCallback
            (ChooseOneToShow).Append(amature.transform.DOMove
            (stayPos.position, 5))
            .AppendCallback(() =>
            {
                finishElement.ElementContent.SetBoxState(true);
                SetNiaoState(false);
            }).AppendInterval(6).AppendCallback(() =>
            {
                finishElement.ElementContent.SetBoxState(false);
                SetNiaoState(true);
            }).
            Append(amature.transform.DOMove(endPos.position, 5)).
            AppendInterval(10).OnComplete(Fly);


    }
}
