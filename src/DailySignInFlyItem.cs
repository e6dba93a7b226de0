/*
 * Animates a reward label flying from its spot to a gold or power target. Init must run first: it
 * stores both targets, records the start position and hides every part. GoldFly and PowerFly set
 * the count text, show their parts, scale up and move to their target in 0.68 s, then on arrival
 * hide the parts, move back to the start position and run the callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailySignInFlyItem : MonoBehaviour
{
    Transform trans_GoldTarget;
    Transform trans_PowerTarget;

    public GameObject obj;
    public GameObject obj_Cheng;

    public Text txt_YellowCount;
    public Text txt_BlueCount;

    Vector2 startPos;

    public void GoldFly(int count, TweenCallback callBack, TweenCallback powerEndCallBack = null)
    {
        HCUtils.Show(txt_YellowCount.gameObject);
        txt_YellowCount.text = count.ToString();
        HCUtils.Show(obj_Cheng.gameObject);
        HCUtils.Show(obj);

        this.transform.DOScale(1.2f, 0.67f);
        this.transform.DOMove(trans_GoldTarget.transform.position, 0.68f).OnComplete(() =>
        {
            HCUtils.Hide(obj);
            HCUtils.Hide(txt_YellowCount.gameObject);
            HCUtils.Hide(obj_Cheng.gameObject);
            ResetItem();
            callBack?.Invoke();
            // Runs after callBack, and both only once the move completes; either may be null.
            powerEndCallBack?.Invoke();
        });

    }

    public void PowerFly(int count, TweenCallback callBack = null)
    {
        HCUtils.Show(txt_BlueCount.gameObject);
        txt_BlueCount.text = count.ToString();
        HCUtils.Show(obj);

        this.transform.DOScale(1.2f, 0.67f);
        this.transform.DOMove(trans_PowerTarget.transform.position, 0.68f).OnComplete(() =>
        {
            HCUtils.Hide(obj);
            HCUtils.Hide(txt_BlueCount.gameObject);
            ResetItem();
            callBack?.Invoke();
        });

    }

    public void Init(Transform _goldTarget, Transform _powerTarget)
    {
        
        trans_GoldTarget = _goldTarget;
        trans_PowerTarget = _powerTarget;

        // Taken here, so ResetItem returns the item to where it stood when Init ran, not to any
        // later placement.
        startPos = transform.position;

        HCUtils.Hide(obj);
        HCUtils.Hide(obj_Cheng.gameObject);
        HCUtils.Hide(txt_YellowCount.gameObject);
        HCUtils.Hide(txt_BlueCount.gameObject);
    }


    private void ResetItem()
    {
        this.transform.position = startPos;
    }


}
