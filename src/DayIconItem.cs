/*
 * One day cell in a sign-in row: InitDayIcon writes the same text into every label, collapses the
 * highlight to zero scale when locked and hides the effect; either state method then grows the
 * highlight back to full size in 0.25 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DayIconItem : MonoBehaviour
{
    public Text[] txt_Shows;
    public GameObject obj_Liang;
    public GameObject obj_Effect;

    DG.Tweening.Sequence seq;

    public void InitDayIcon(string txt,bool isLock)
    {
        for (int i = 0; i < txt_Shows.Length; i++)
        {
            txt_Shows[i].text = txt;
        }
        
        if (isLock)
        {
            obj_Liang.transform.localScale = Vector3.zero;
        }

        HCUtils.Hide(obj_Effect);
    }

    public void SetCanGetState()
    {
        obj_Liang.transform.DOScale(1, 0.25f).OnComplete(() =>
        {

        });
    }

    public void SetNormalState()
    {
        obj_Liang.transform.DOScale(1, 0.25f);
    }
}
