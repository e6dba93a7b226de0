/*
 * Chooses one of two chufa objects to show when the task is set up, based on achievements 0 and
 * 13. If both are finished or both are unfinished, the choice is random; otherwise the choice is
 * fixed.
 */
using Spine.Unity;
using System;
using UnityEngine;
using DG.Tweening;

public class ATBaseManager_NX : ATBaseMananger
{
    #region 整活
    [Space(30)]
    public GameObject[] chufa;
    public override void InitTask()
    {
        base.InitTask();

        // Only one of the two achievements is done here. Finished 0 shows chufa[1], and finished
        // 13 shows chufa[0]. Random.Range(0, 2) with ints returns 0 or 1, so each branch is an
        // even coin flip.
        if ((!isAcieveFinish[0] && !isAcieveFinish[13]) 
            || (isAcieveFinish[0] && isAcieveFinish[13]))
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                Show(chufa[0]);
            }
            else
            {
                Show(chufa[1]);
            }
        }
        else if(isAcieveFinish[0] && !isAcieveFinish[13])
        {
            Show(chufa[1]);
        }
        else if(!isAcieveFinish[0] && isAcieveFinish[13])
        {
            Show(chufa[0]);
        }
    }
    #endregion
}
