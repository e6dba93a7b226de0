/*
 * A collectible that flies in an endless loop along flyPathPos, taking 15 seconds per lap. It
 * starts after a random whole-second delay of 1 to 3 seconds. The click action that stops the
 * flight is registered 0.1 s after InitControlAndID, and clicking kills the tween.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class AT_TaskItem_SJ_DH : AT_TaskItem
{
    [Space(20)]
    public Transform[] flyPathPos;

    public Vector3 dirction;
    Tween tween;

    public override void Start()
    {
        base.Start();
        FlyPath();
    }

    public override void InitControlAndID<T>(T _item)
    {
        base.InitControlAndID(_item);
        HCUtils.TimeTween(0.1f, null, () => {
            ElementContent.AddL_ClickAction(()=> {
                tween.Kill();
            });
        });
    }

    void Update()
    {
        
    }

    //搜集道具飞行
    void FlyPath()
    {
        Vector3[] endValue = new Vector3[flyPathPos.Length];
        for (int i = 0; i < endValue.Length; i++)
        {
            endValue[i] = flyPathPos[i].position;
        }
        tween = transform.DOPath(endValue, 15).SetEase(Ease.Linear).SetLookAt(0, dirction);
        tween.SetDelay(UnityEngine.Random.Range(1,4));
        // A loop count of -1 repeats forever, so only the click's Kill stops the flight.
        tween.SetLoops(-1, LoopType.Restart);
    }

}
