/*
 * Flies qingluan once along the flyPathPos waypoints. The flight starts after a random
 * whole-second delay of 30 to 60 seconds, plays its sound when the tween starts, and hides the
 * bird at the end. Clicking the element hides it, and if achievement 5 is still unfinished in
 * aTBaseMananger, shows finishElement and marks the task got.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class AT_TaskBase_QL_DH : AT_TaskBase
{
    [Space(10)]
    public Transform qingluan;
    public Transform[] flyPathPos;
    public ElementContent _eleContent;
    public ATBaseMananger aTBaseMananger;
    Tween tween;
    void Start()
    {
        HCUtils.TimeTween(UnityEngine.Random.Range(30, 61), null, () => {
            FlyPath();
        });
        _eleContent.AddL_ClickAction(()=> {
            HCUtils.Hide(_eleContent.gameObject);
            if (!aTBaseMananger.isAcieveFinish[5])
            {
                finishElement.Show();
                TaskGot();
            }
        });
    }

    // Update is called once per frame
    void Update()
    {


    }

    void FlyPath()
    {
        Vector3[] endValue = new Vector3[flyPathPos.Length];
        for (int i = 0; i < endValue.Length; i++)
        {
            endValue[i] = flyPathPos[i].position;
        }
        // The whole path takes 7 seconds at constant speed, whatever the number of waypoints.
        tween = qingluan.transform.DOPath(endValue, 7).SetEase(Ease.Linear);
        tween.OnComplete(() => {
            tween.Kill();
            HCUtils.Hide(qingluan);
        });

        tween.OnStart(() => {
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_QingLuan_DH");
        });
    }

}
