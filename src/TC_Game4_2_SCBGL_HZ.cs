/*
 * Opens the second popup from its sign button and hides this panel's close button until the
 * popup's close callback shows it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_2_SCBGL_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_TaskBase_SCBGL_HZ aT_TaskBase_SCBGL_HZ;

    public TC_Game4_2_SecondTc_SCBGL_HZ tC_Game4_2_SecondTc_SCBGL_HZ;

    private void Start()
    {
        tC_Game4_2_SecondTc_SCBGL_HZ.buttonPaizi.onClick.AddListener(delegate 
        {
            HCUtils.Hide(obj_Close);
            tC_Game4_2_SecondTc_SCBGL_HZ.OpenWindow(delegate 
            {
                HCUtils.Show(obj_Close);
            });
        });
    }
}
