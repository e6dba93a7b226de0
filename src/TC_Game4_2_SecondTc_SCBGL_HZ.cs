/*
 * Runs a sequence popup. Each colour button press is appended to checkResult and its colour is
 * shown in the next slot, and after six presses the order is compared with a fixed answer. A match
 * opens the success window, whose GameSuc closes the popup, opens the door path and wires the
 * stairs to panel 6. A mismatch closes the popup, shows a tip and clears the input. OpenWindow
 * stores a callback that CloseWindow runs when the shrink finishes, which the owning panel uses to
 * restore its close button.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_2_SecondTc_SCBGL_HZ : MonoBehaviour
{
    public GameObject obj_Main;
    public GameObject obj_Zhezhao;

    public GameObject obj_Close;

    private Action closeAc;
    [Space(20)]
    public Sprite[] lightSprites;

    public Image[] images;

    private Sprite[] startSprites = new Sprite[3];

    private Image[] diImgs = new Image[3];

    private List<int> checkResult = new List<int>();

    [Header("楼梯button")]
    public Button buttonStairs;

    public GameObject door;

    public GameObject jiantou;

    public Button buttonPaizi;

    public TC_Game4_2_SCBGL_HZ tC_Game4_2_SCBGL_HZ;

    [Header("槽中的图片")]
    public Image[] slots;

    public Sprite[] spriteColor;

    public Sprite sprite_Start;

    public Button reset_Button;

    public void OpenWindow(Action ac)
    {
        HCUtils.Hide(obj_Close);
        closeAc = ac;
        HCUtils.Show(obj_Main);
        HCUtils.Show(obj_Zhezhao);
        obj_Main.transform.localScale = Vector3.zero;
        obj_Main.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).OnComplete
            (
                delegate 
                {
                    HCUtils.Show(obj_Close);
                }
            );
    }


    public void CloseWindow()
    {
        HCUtils.Hide(obj_Close);
        obj_Main.transform.DOScale(0, 0.23f).SetEase(Ease.InBack).OnComplete
            (
                delegate 
                {
                    closeAc?.Invoke();
                    HCUtils.Hide(obj_Main);
                    HCUtils.Hide(obj_Zhezhao);
                }
            );
    }

    private void Start()
    {
        for (int i = 0; i < startSprites.Length; i++)
        {
            startSprites[i] = images[i].sprite;
            // The clickable backing of each colour is the parent's Image, and only the first three
            // images are read.
            diImgs[i] = images[i].transform.parent.GetComponent<Image>();
        }

        reset_Button.onClick.AddListener(Z_Reset);
    }

    public void Z_ClickButton(int index)
    {
        // The backing stops taking clicks while the 0.2 s fade plays forward and back, so one tap
        // cannot register twice during the animation.
        diImgs[index].raycastTarget = false;

        images[index].DOFade(1, 0.2f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).OnComplete(
            delegate { diImgs[index].raycastTarget = true; });

        checkResult.Add(index);

        // The slot index follows the press count, so slots needs at least six entries. For
        // example, the fourth press fills slots[3].
        slots[checkResult.Count - 1].sprite = spriteColor[index];

        // All three buttons stay non-interactable after the sixth press until GameFail turns them
        // back on.
        if(checkResult.Count == 6)
        {
            for (int i = 0; i < diImgs.Length; i++)
            {
                diImgs[i].GetComponent<Button>().interactable = false;
            }
            // The accepted order is 1, 0, 2, 1, 1, 2.
            if (checkResult[0] == 1 && checkResult[1] == 0 && checkResult[2] == 2 && checkResult[3] == 1 && checkResult[4] == 1 && checkResult[5] == 2)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(GameSuc, -1);
            }
            else
            {
                GameFail();
            }
        }
    }

    private void GameSuc()
    {
        reset_Button.enabled = false;
        HCUtils.Show(jiantou);
        CloseWindow();
        HCUtils.Hide(door);
        // Disabling the sign button and the reset button keeps the solved popup from being
        // reopened or cleared.
        buttonPaizi.enabled = false;
        buttonStairs.onClick.AddListener(
            delegate 
            {
                HCUtils.Hide(jiantou);
                buttonStairs.interactable = false;
                tC_Game4_2_SCBGL_HZ.CloseWindow();
                HCUtils.TimeTween(0.35f, null, delegate 
                { 
                    MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(6);
                    tC_Game4_2_SCBGL_HZ.aT_TaskBase_SCBGL_HZ.tcIndex = 6;
                });
            });
    }

    private void GameFail()
    {
        CloseWindow();
        // The slot sprites reset after 0.35 s, once the 0.23 s shrink is done, while checkResult
        // is cleared at once.
        HCUtils.TimeTween(0.35f, null, delegate 
        { 
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(1824,true);
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].sprite = sprite_Start;
            }
        });

        checkResult.Clear();
        for (int i = 0; i < diImgs.Length; i++)
        {
            diImgs[i].GetComponent<Button>().interactable = true;
        }
    }

    public void Z_Reset()
    {
        // Leaves the slots untouched when nothing has been entered.
        if(checkResult.Count>0)
        {
            checkResult.Clear();
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].sprite = sprite_Start;
            }
        }
    }
}
