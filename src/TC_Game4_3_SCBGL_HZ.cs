/*
 * Runs a crystal ordering puzzle. The big button launches four crystals one after another along
 * rows of line points, and each launched crystal records its launch slot in index and gets a click
 * handler that sends it back. After the fourth launch, if tCSup[k].index equals k for every k,
 * success shows the stairs to panel 7. Otherwise the player recalls crystals, and because they go
 * back onto a stack, the recall order sets the next launch order.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_3_SCBGL_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_TaskBase_SCBGL_HZ aT_TaskBase_SCBGL_HZ;

    public Transform[] crystalTran;

    public Transform[] linePos;

    public Transform[] linePos_Back;

    public Button[] caystalButton;

    public Image bigButtonImg;

    public TCSup_Game4_3_SCBGL_HZ[] tCSup;

    public GameObject stairs;

    /// <summary>
    /// Holds four paths of three points each, filled from linePos row by row (entry i*3+j), so
    /// linePos needs twelve transforms.
    /// </summary>
    private Vector3[,] linePosV3 = new Vector3[4,3];

    private Vector3[] linePosV3_Back = new Vector3[4];

    private Stack<Transform> tempTran = new Stack<Transform>();

    private int clickCount = 0;

    private int backCount = 0;

    private void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                linePosV3[i,j] = linePos[i * 3 + j].localPosition;
            }
        }

        for (int i = 0; i < linePos_Back.Length; i++)
        {
            linePosV3_Back[i] = linePos_Back[i].localPosition;
        }

        // Crystals are pushed in array order, so the last crystal in crystalTran is launched
        // first.
        for (int i = 0; i < crystalTran.Length; i++)
        {
            tempTran.Push(crystalTran[i]);
        }
    }

    private void ClickBigButton()
    {
        if(clickCount < 4)
        {
            Vector3[] v3 = new Vector3[3];
            for (int i = 0; i < v3.Length; i++)
            {
                v3[i] = linePosV3[clickCount, i];
            }
            Transform trans = tempTran.Pop();
            trans.GetComponent<TCSup_Game4_3_SCBGL_HZ>().index = clickCount;
            trans.DOLocalPath(v3, 1f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear);
            // Passing 3 - clickCount lets Z_ClickCrystal recover the launch row. For example, the
            // second crystal launched (clickCount 1) gets 2 and returns along row 3 - 2 = 1.
            AddAction(3 - clickCount, trans);
            clickCount++;
        }

        if(clickCount == 4)
        {
            // The 1.02 s wait covers the final one-second flight before the order is checked and
            // the crystals become clickable.
            HCUtils.TimeTween(1.02f, null, delegate 
            {
                // All four crystals are out, so recalls fill back slots 3 down to 0.
                backCount = 4;
                for (int i = 0; i < caystalButton.Length; i++)
                {
                    caystalButton[i].enabled = true;
                }
                if (tCSup[0].index == 0 && tCSup[1].index == 1 && tCSup[2].index == 2 && tCSup[3].index == 3)
                {
                    for (int i = 0; i < caystalButton.Length; i++)
                    {
                        caystalButton[i].enabled = false;
                    }
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(GameSuc, -1);
                }
            }
            );
        }
    }

    private IEnumerator FourClickBigButton()
    {
        for (int i = 0; i < 4; i++)
        {
            ClickBigButton();
            // Launches are 0.75 s apart, so the fourth starts 2.25 s after the first.
            yield return new WaitForSeconds(0.75f);
        }
    }

    public void Z_ClickBigButton()
    {
        bigButtonImg.raycastTarget = false;
        StartCoroutine(FourClickBigButton());
    }

    public void Z_ClickCrystal(int _i, Transform trans)
    {
        if(clickCount>-1)
        {
            
            trans.GetComponent<Button>().enabled = false;
            Vector3[] v3 = new Vector3[3];
            for (int i = 0; i < v3.Length; i++)
            {
                // Walks the launch row backwards (points 2, 1, 0) so the crystal retraces its
                // path.
                v3[i] = linePosV3[3 - _i, 2 - i];
            }
            trans.DOLocalPath(v3, 0.7f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(delegate 
            {
                // A back slot is taken when the return path ends, so crystals line up in the order
                // they finish.
                backCount--;
                trans.DOLocalMove(linePosV3_Back[backCount], 0.3f).SetEase(Ease.Linear);
            });
            // The crystal is pushed at click time, so the next Pop takes the most recently
            // recalled crystal first.
            tempTran.Push(trans);
            clickCount--;
            
        }

        if(clickCount == 0)
        {
            // After 1 s (the 0.7 s return plus the 0.3 s move), the big button takes clicks again.
            HCUtils.TimeTween(1f, null, delegate 
            { 
                bigButtonImg.raycastTarget = true; 
            });
        }
    }

    private void AddAction(int index, Transform trans)
    {
        if(trans.GetComponent<Button>().onClick != null)
        {
            // Clears the handler from any earlier launch so the crystal returns only along its
            // current row.
            trans.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        int temp = index;
        trans.GetComponent<Button>().onClick.AddListener(
            delegate 
            {
                Z_ClickCrystal(temp, trans);
            }
            );
    }

    private void GameSuc()
    {
        HCUtils.Show(stairs);
    }

    public void Z_ClickStairs()
    {
        CloseWindow();
        HCUtils.TimeTween(0.35f, null, delegate 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(7);
            aT_TaskBase_SCBGL_HZ.tcIndex = 7;

        });

    }

}
