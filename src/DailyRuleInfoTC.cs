/*
 * Opens a rules panel with a scale-up and fade-in, and only allows closing once the 0.35 s fade
 * has finished: isCanClose, the close object and interactivity are all switched on in the fade's
 * callback. Both close methods run the same guarded hide and clear the flag, so a second click is
 * ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyRuleInfoTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public CanvasGroup canvansGroup;

    public GameObject obj_Close;

    bool isCanClose;
    public void OpenWindow()
    {
        HCUtils.Hide(obj_Close);
        isCanClose = false;
        // Starts at 85% scale and fully transparent so the tweens below have a starting point.
        main.transform.localScale = Vector3.one*0.85f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;

        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1,0.3f);
        canvansGroup.DOFade(1f, 0.35f).OnComplete(()=> {
            HCUtils.Show(obj_Close);
            canvansGroup.interactable = true;
            isCanClose = true;
        });

    }

    public void Z_CLoseWinowWhite()
    {
        if (!isCanClose)
        {
            return;
        }
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void Z_CLose()
    {
        if (!isCanClose)
        {
            return;
        }
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
