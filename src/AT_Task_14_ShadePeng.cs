/*
 * Tapping the cover disables its clicks, fades its sprite out over 0.75 seconds, and turns its box
 * off once the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class AT_Task_14_ShadePeng : MonoBehaviour
{
    public ElementContent elemnt_chepeng;
    public void Z_ClickChePeng()
    {
        elemnt_chepeng.SetClickState(false);
        //隐藏盒子
        elemnt_chepeng.SprteR.DOFade(0, 0.75f).OnComplete(() =>
        {
            elemnt_chepeng.SetBoxState(false);
        });
    }
}
