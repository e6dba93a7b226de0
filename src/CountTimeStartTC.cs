/*
 * Runs a countdown: after waitTime it animates the trans_Count images one at a time, from the last
 * index down to index 0, then invokes the stored callback and hides the panel. ContinueAni drives
 * each step and schedules the next one through its own sequence, with timeCount as the shared
 * cursor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CountTimeStartTC : MonoBehaviour
{
    public Image[] trans_Count;
    private GameObject mainObj;
    private TweenCallback callBcak;
    private Sequence sequence;
    private void Awake()
    {
        mainObj = transform.Find("mainObj").gameObject;
        HCUtils.Hide(mainObj);
    }
    //カウントダウン開始
    public void OpenWindow(float waitTime,TweenCallback _callBcak)
    {
        HCUtils.Show(mainObj);
        ResetTC();
        callBcak = _callBcak;
        HCUtils.TimeTween(waitTime, null, ContinueAni);
    }

    //ウィンドウ閉
    private void CloseWindw()
    {
        HCUtils.Hide(mainObj);
    }

    /// <summary>
    /// Starts one above the last slot because ContinueAni decrements before reading, so with four
    /// images the steps read indexes 3, 2, 1, 0.
    /// </summary>
    private int timeCount = 4;
    private void ResetTC()
    {
        timeCount = 4;
        for (int i = 0; i < trans_Count.Length; i++)
        {
            ResetObj(trans_Count[i]);
        }
    }

    private void ResetObj(Image obj)
    {
        HCUtils.Hide(obj.gameObject);
        HCUtils.SetLocalPositionY(obj.rectTransform, 15);
        obj.transform.localScale = Vector3.one * 3;
        obj.color = HCUtils.alpha1Color;
    }

    private void ContinueAni()
    {
        // Kills any running step so that only one sequence drives the images.
        sequence?.Kill();
        sequence = DOTween.Sequence();
        timeCount--;
        Image img= BaseCountGetImg();
        if (img == null)
        {
            callBcak?.Invoke();
            CloseWindw();
            return;
        }
        HCUtils.Show(img.gameObject);
        sequence.Insert(0, img.rectTransform.DOLocalMoveY(0, 0.4f));
        sequence.Insert(0, img.rectTransform.DOScale(1.5f, 0.4f));
        sequence.Insert(0.3f, img.DOFade(0.8f, 0.5f));
        sequence.Insert(0.8f, img.DOFade(0, 0.2f));
        sequence.InsertCallback(1, () =>
        {
            ContinueAni();
        });
    }

    /// <summary>
    /// An index outside the array, such as -1 after the last step, throws here and returns null,
    /// which ends the countdown.
    /// </summary>
    private Image BaseCountGetImg()
    {
        try
        {
            return trans_Count[timeCount];
        }
        catch 
        {
            return null;
        }
    }
}
