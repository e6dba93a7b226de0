/*
 * Runs a two-dial puzzle in which each button turns -30 degrees about z per click. Start wires the
 * clicks, reads the starting angles and gives both dials a random offset. Each click adds a step
 * to its count, rotates over one second and then checks the counts.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System;

public class TC_Game4_THYW_TWG : BaseGamePanel
{
    public Button sz_Btn;
    public Button fz_Btn;

    public AT_IssueTask_THYW_TWG aT_IssueTask_THYW_TWG;

    Vector3 szMoveEndPos;
    Vector3 fzMoveEndPos;
    Vector3 AddAngle;

    int szCount = 0;
    int fzCount = 0;


    void Start()
    {
        sz_Btn.onClick.AddListener(ClickSZ);
        fz_Btn.onClick.AddListener(ClickFZ);
        szMoveEndPos = sz_Btn.transform.localRotation.eulerAngles;
        fzMoveEndPos = fz_Btn.transform.localRotation.eulerAngles;
        AddAngle = new Vector3(0, 0, -30);
        RandStartPos();      
    }

    public void RandStartPos()
    {
        // Range(0, 12) gives 0 to 11 steps. An sz offset of 8 becomes 9, so the dials never start
        // in the winning state.
        int a = UnityEngine.Random.Range(0, 12);
        int b = UnityEngine.Random.Range(0, 12);


        if (a == 8)
            a = 9;


        szCount += a;
        fzCount += b;
        Debug.Log("time" + szCount + "fe" + fzCount);
        szMoveEndPos += AddAngle * a;
        fzMoveEndPos += AddAngle * b;
        szMoveEndPos.z %= 360;
        fzMoveEndPos.z %= 360;
        sz_Btn.transform.DOLocalRotate(szMoveEndPos, 0);
        fz_Btn.transform.DOLocalRotate(fzMoveEndPos, 0);
    }

    void ClickSZ()
    {
        szCount += 1;
        ChangeBtnState(false);
        szMoveEndPos += AddAngle;
        if (szMoveEndPos.z%360 == 0)
        {
            szMoveEndPos = Vector3.zero;
        }
        // DOKill stops a rotation still running. Quick clicks therefore retarget from the current
        // angle, and only the last tween's completion checks the result.
        sz_Btn.transform.DOKill();
        sz_Btn.transform.DOLocalRotate(szMoveEndPos, 1).OnComplete(() =>
        {
            ChangeBtnState(true);
            IsGameOver();
        });
    }

    void ClickFZ()
    {
        fzCount += 1;
        ChangeBtnState(false);
        fzMoveEndPos += AddAngle;
        if (fzMoveEndPos.z % 360 == 0)
        {
            fzMoveEndPos = Vector3.zero;
        }
        fz_Btn.transform.DOKill();
        fz_Btn.transform.DOLocalRotate(fzMoveEndPos, 1).OnComplete(() =>
        {
            ChangeBtnState(true);
            IsGameOver();
        });

    }

    void ChangeBtnState(bool isTrue)
    {
    }
  
    void IsGameOver()
    {
        Debug.Log(szCount + "shi....fen" + fzCount);
        // The check compares counts, not angles. For example, szCount 20 gives 20 % 12 = 8 and
        // fzCount 24 gives 0, so the window closes and water is sprayed.
        if (szCount % 12 == 8 && fzCount % 12 == 0)
        {
            CloseWindow();
            aT_IssueTask_THYW_TWG.SprayWater();
        }
         
    }
}
