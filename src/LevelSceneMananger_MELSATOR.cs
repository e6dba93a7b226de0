/*
 * After the base level data loads, shrinks and moves the phtmx trigger element when achievement 1
 * already reports complete.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelSceneMananger_MELSATOR : LevelSceneMananger
{
    public AT_Issue_PHTMX_MELSATOR phtmx_comp;
    protected override void InitAllGameData()
    {
        base.InitAllGameData();
        InitAchieveTask();
    }

    private void InitAchieveTask()
    {
        if (BaseIDGetAchieveIsComplete(1))
        {
            // Otherwise the element keeps its scene scale and position.
            phtmx_comp.triggerEle.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
            phtmx_comp.triggerEle.transform.localPosition = new Vector3(-3, 2.3f, 0);
        }
    }
}
