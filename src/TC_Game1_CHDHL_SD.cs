/*
 * Dial puzzle: the two buttons turn the arrow 30° per press, and each finished turn is checked as
 * a position 0 to 11 against one of two ten-step sequences. The first position chooses the
 * sequence: 10 starts curren1 and 4 starts curren2. Each correct step lights the next lamp, and a
 * wrong step clears all progress. Completing a sequence shows propParent, shows the prop unless
 * achievement 12 is finished, and disables both buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class TC_Game1_CHDHL_SD : BaseGamePanel
{

    public ElementContent leftBtn;
    public ElementContent rightBtn;
    public Transform arrow;
    public GameObject propParent;
    public GameObject mainObj;
    public AT_CollectElement prop;
    public GameObject[] lights;
    private Vector3 arrowPos;

    private Vector3 AddAngle;
    private CurrentState currentState;
    private bool fristfigure;

    /// <summary>
    /// Required arrow positions in order, as z/30 wrapped into 0..11. lights needs at least ten
    /// entries, one per step.
    /// </summary>
    private int[] curren1 = new int[] { 10, 11, 0, 1, 0, 1, 2, 1, 0, 11 };
    private int[] curren2 = new int[] { 4, 5, 6, 7, 6, 7, 8, 7, 6, 5 };
    List<int> sort = new List<int>();
    public ATBaseMananger aTBaseMananger; 
    /// <summary>
    /// Index of the next step to match in the chosen sequence, which is also the lamp that step
    /// lights.
    /// </summary>
    private int sortIndex;
    void Start()
    {
        arrowPos = arrow.transform.localRotation.eulerAngles;
        // AddAngle is negative, so LeftBtn's subtraction adds 30° to z and RightBtn's addition
        // removes 30°.
        AddAngle = new Vector3(0, 0, -30);
          
    }

    public override void OpenGameWindow(System.Action action) 
    {
        

        base.OpenGameWindow(action);
    }


    #region  按钮点击
    public void LeftBtn()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        arrowPos -= AddAngle;
        // Snapping back at a full turn keeps z within -330..330, so z/30 stays in -11..11; e.g.
        // 330 + 30 = 360 becomes 0.
        if (arrowPos.z % 360 == 0)
        {
            arrowPos = Vector3.zero;
        }

        // Killing the running tween also drops its OnComplete, so after rapid presses only the
        // final resting position is checked.
        arrow.DOKill();
        arrow.DOLocalRotate(arrowPos, 1f).OnComplete(() =>
        {
            IsGameOver((int)arrowPos.z / 30);
        });

    }

    public void RightBtn()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        arrowPos += AddAngle;
        if (arrowPos.z % 360  == 0)
        {
            arrowPos = Vector3.zero;
        }

        arrow.DOKill();
        arrow.DOLocalRotate(arrowPos, 1f).OnComplete(() =>
        {
            IsGameOver((int)arrowPos.z / 30);
        });
    }

    #endregion

    private void IsGameOver(int index)
    {
        // Negative steps come from turning the other way; adding 12 maps e.g. -2 (z = -60) to 10.
        if (index < 0)
        {
            index += 12;
        }
        Debug.Log(index);
        if (!fristfigure)
        {
            if (index == curren1[0])
            {
                currentState = CurrentState.one;
            }
            if (index == curren2[0])
            {
                currentState = CurrentState.two;
            }

            // With no sequence chosen and no start match, control falls into the switch, which has
            // no case for that state and ignores the input.
            if (currentState != CurrentState.no)
            {
                HCUtils.Show(lights[sortIndex]);
                sortIndex = 1;
                sort.Add(index);
                fristfigure = true;
                return;
            }
        }
        switch (currentState)
        {
            case CurrentState.one:

                
                if (curren1[sortIndex] == index)
                {
                    HCUtils.Show(lights[sortIndex]);
                    sort.Add(index);
                    sortIndex++;
                    //判断数据数量是否和要求的顺序数组一样
                    if (sort.Count != curren1.Length)return;
                    HCUtils.Show(propParent);
                    if (!aTBaseMananger.isAcieveFinish[12])
                    {
                        prop.Show();
                    }

                    leftBtn.SetBoxState(false);
                    rightBtn.SetBoxState(false);
                }
                else
                {
                    // Any miss resets to the start, and the position that missed is not tried
                    // again as a new first step.
                    sort.Clear();
                    for (int i = 0; i < sortIndex; i++)
                    {
                        HCUtils.Hide(lights[i]);
                    }
                    sortIndex = 0;
                    fristfigure = false;
                    currentState = CurrentState.no;
                }
                break;
            case CurrentState.two:

                if (curren2[sortIndex] == index)
                {
                    HCUtils.Show(lights[sortIndex]);
                    sort.Add(index);
                    sortIndex++;
                    //判断数据数量是否和要求的顺序数组一样
                    if (sort.Count == curren2.Length)
                    {
                        HCUtils.Show(propParent);
                        // mainObj is shown only on this sequence, and only together with the prop.
                        if (!aTBaseMananger.isAcieveFinish[12])
                        {
                            prop.Show();
                            HCUtils.Show(mainObj);
                        }
                        leftBtn.SetBoxState(false);
                        rightBtn.SetBoxState(false);
                    }
                }
                else
                {
                    sort.Clear();
                    for (int i = 0; i < sortIndex; i++)
                    {
                        HCUtils.Hide(lights[i]);
                    }
                    sortIndex = 0;
                    fristfigure = false;
                    currentState = CurrentState.no;
                }
                break;
        }
    }
}
