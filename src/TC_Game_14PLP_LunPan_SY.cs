/*
 * Toggles a wheel between two states. Tapping "btn" rotates this transform to -90 degrees (state
 * 20) or back to 0 degrees (state 10) over 0.65 seconds with linear easing. The same ID is written
 * into the ring component on "di", and both the "di" button and further taps are blocked until the
 * rotation ends.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class TC_Game_14PLP_LunPan_SY : MonoBehaviour
{
    private Button btn_panzi;
    private Button btn_quan;

    private TC_Game_14PLP_YuanHuanDi_SY yuanPan;

    private int nowState = 10;

    private bool isRotateAni;

    private float rotateAngle;

    private void Awake()
    {
        btn_panzi = transform.Find("btn").GetComponent<Button>();
        btn_quan = transform.Find("di").GetComponent<Button>();
        btn_panzi.onClick.AddListener(Rotate);

        yuanPan = btn_quan.transform.GetComponent<TC_Game_14PLP_YuanHuanDi_SY>();
        // Starts at 10 to match the initial nowState.
        yuanPan.yuanhuanID = 10;

    }

    private void Rotate()
    {
        if (isRotateAni)
        {
            return;
        }
        isRotateAni = true;
        this.btn_quan.interactable = false;
        if (nowState == 10)
        {
            nowState = 20;
            rotateAngle = -90f;
            yuanPan.yuanhuanID = 20;
        }
        else
        {
            nowState = 10;
            rotateAngle = 0;
            yuanPan.yuanhuanID = 10;
        }
        // DORotate targets an absolute angle, so repeated toggles alternate between -90 and 0
        // instead of accumulating.
        transform.DORotate(new Vector3(0, 0, rotateAngle), 0.65f).SetEase
            (Ease.Linear).OnComplete(() =>{
                this.btn_quan.interactable = true;
                isRotateAni = false;
            });
    }
}
