/*
 * Runs a puzzle in which the blue and yellow pieces start scrambled and must be swapped back to
 * their starting spots. On the first open, the panel records each child's local position as its
 * home slot. It then shuffles a slot-to-child list per color, places the children to match, and
 * wires each button to ClickIdxOfType with its color and child index. A first click selects and
 * enlarges a piece; a second click of the same color swaps the two only when their slots are two
 * or three apart around five slots. CheckResult ends the game once every slot holds its own child,
 * and a watched ad can snap everything home instead.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_KongLongDan_NMG : BaseGamePanel
{
    public Transform blueGroups;
    public Transform yellowGroups;
    public AT_IssueTask_KLD_NMG taskComp;
    public Transform skip_button;

    /// <summary>
    /// Home local position of each child, indexed by child index, which is also that child's slot
    /// number.
    /// </summary>
    List<Vector3> bluePoss = new List<Vector3>();
    List<Vector3> yellowPoss = new List<Vector3>();

    /// <summary>
    /// Slot-to-child map: blueIdxs[slot] is the child now standing in that slot, so the color is
    /// solved when every entry equals its own index.
    /// </summary>
    List<int> blueIdxs = new List<int>();
    List<int> yellowIdxs = new List<int>();

    /// <summary>
    /// Maps a color (0 blue, 1 yellow) to its selected child index; ResetState clears it before
    /// each Add, so it holds at most one entry.
    /// </summary>
    Dictionary<int, int> selectIdxOfType = new Dictionary<int, int>();

    bool isComplete = false;

    public override void InitPanel()
    {
        HCUtils.Show(skip_button);

        if (isInit)
        {
            return;
        }
        isInit = true;

        // Positions are captured before ScramblePosition moves anything, because they define the
        // solved layout.
        for (int i = 0; i < blueGroups.childCount; i++)
        {
            bluePoss.Add(blueGroups.GetChild(i).localPosition);
            blueIdxs.Add(i);
        }
        for (int i = 0; i < yellowGroups.childCount; i++)
        {
            yellowPoss.Add(yellowGroups.GetChild(i).localPosition);
            yellowIdxs.Add(i);
        }

        ScramblePosition();
    }

    void ScramblePosition()
    {
        RandomArrayOrder(blueIdxs);
        RandomArrayOrder(yellowIdxs, true);
        for (int i = 0; i < blueGroups.childCount; i++)
        {
            var group = blueGroups.GetChild(i);
            // IndexOf finds the slot that shuffled to child i; with blueIdxs [2,0,1], child 0 goes
            // to bluePoss[1].
            group.localPosition = bluePoss[blueIdxs.IndexOf(i)];
            var idx = i;
            group.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickIdxOfType(0, idx);
            });
        }
        for (int i = 0; i < yellowGroups.childCount; i++)
        {
            var group = yellowGroups.GetChild(i);
            group.localPosition = yellowPoss[yellowIdxs.IndexOf(i)];
            var idx = i;
            group.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickIdxOfType(1, idx);
            });
        }
    }

    void ClickIdxOfType(int type, int idx)
    {
        if (isComplete)
        {
            return;
        }
        try
        {
            // When nothing of this color is selected, the indexer throws KeyNotFoundException, and
            // the catch below treats the click as a fresh selection.
            var selectIdx = selectIdxOfType[type];
            if (type == 0)
            {
                var curIdx = blueIdxs.IndexOf(idx);
                var selIdx = blueIdxs.IndexOf(selectIdx);
                // Wraps slot numbers around five slots: for curIdx 4, lrIdx is 6 % 5 = 1 and rrIdx
                // is 7 % 5 = 2, so only slots 1 and 2 can swap with slot 4; a neighbour or the
                // same piece just becomes the new selection.
                var lrIdx = curIdx + 2 > 4 ? (curIdx + 2) % 5 : curIdx + 2;
                var rrIdx = curIdx + 3 > 4 ? (curIdx + 3) % 5 : curIdx + 3;

                if (lrIdx == selIdx || rrIdx == selIdx)
                {
                    var curPos = blueGroups.GetChild(idx).localPosition;
                    blueGroups.GetChild(idx).localPosition = blueGroups.GetChild(selectIdx).localPosition;
                    blueGroups.GetChild(selectIdx).localPosition = curPos;

                    // The slot map is swapped along with the positions, so CheckResult sees the
                    // new layout.
                    var idxTmp = blueIdxs[curIdx];
                    blueIdxs[curIdx] = blueIdxs[selIdx];
                    blueIdxs[selIdx] = idxTmp;

                    ResetState();

                    CheckResult();
                }
                else
                {
                    ResetState();

                    selectIdxOfType.Add(type, idx);
                    blueGroups.GetChild(idx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
            else if (type == 1)
            {
                var curIdx = yellowIdxs.IndexOf(idx);
                var selIdx = yellowIdxs.IndexOf(selectIdx);
                var lrIdx = curIdx + 2 > 4 ? (curIdx + 2) % 5 : curIdx + 2;
                var rrIdx = curIdx + 3 > 4 ? (curIdx + 3) % 5 : curIdx + 3;

                if (lrIdx == selIdx || rrIdx == selIdx)
                {
                    var curPos = yellowGroups.GetChild(idx).localPosition;
                    yellowGroups.GetChild(idx).localPosition = yellowGroups.GetChild(selectIdx).localPosition;
                    yellowGroups.GetChild(selectIdx).localPosition = curPos;

                    var idxTmp = yellowIdxs[curIdx];
                    yellowIdxs[curIdx] = yellowIdxs[selIdx];
                    yellowIdxs[selIdx] = idxTmp;

                    ResetState();

                    CheckResult();
                }
                else
                {
                    ResetState();

                    selectIdxOfType.Add(type, idx);
                    yellowGroups.GetChild(idx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
                }
            }
        }
        catch
        {
            // A pending selection of the other color also lands here, so it is dropped and
            // replaced by this click.
            ResetState();

            selectIdxOfType.Add(type, idx);
            if(type == 0)
            {
                blueGroups.GetChild(idx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else if(type == 1)
            {
                yellowGroups.GetChild(idx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }

    void CheckResult()
    {
        for (int i = 0; i < blueIdxs.Count; i++)
        {
            if (blueIdxs[i] != i)
            {
                return;
            }
        }
        for (int i = 0; i < yellowIdxs.Count; i++)
        {
            if (yellowIdxs[i] != i)
            {
                return;
            }
        }
        isComplete = true;
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            taskComp.CompleteTask();
        }, taskComp.achievementID);
    }

    void ResetState()
    {
        selectIdxOfType.Clear();
        for (int i = 0; i < blueGroups.childCount; i++)
        {
            blueGroups.GetChild(i).localScale = new Vector3(1, 1, 1);
        }
        for (int i = 0; i < yellowGroups.childCount; i++)
        {
            yellowGroups.GetChild(i).localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Shuffles in place by swapping each position i with a random one: in [0, i] by default, or
    /// anywhere in the list when isOther is true; with five items and i = 2, the pick is 0..2 or
    /// 0..4.
    /// </summary>
    void RandomArrayOrder<T>(List<T> arr, bool isOther = false)
    {
        var random = new System.Random();
        for (int i = 0; i < arr.Count; i++)
        {
            int index = random.Next(isOther ? arr.Count : i + 1);
            var tmp = arr[i];
            arr[i] = arr[index];
            arr[index] = tmp;
        }
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    /// <summary>
    /// Acts only when f is true; the task then completes half a second after the success window's
    /// callback closes the panel.
    /// </summary>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            
            AutoFindHole();
            HCUtils.Hide(skip_button);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                HCUtils.TimeTween(0.5f, null, () =>
                {
                    taskComp.CompleteTask();
                });
            }, taskComp.achievementID);
        }
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_button);
        base.CloseWindow();
    }

    /// <summary>
    /// Puts every child back on its recorded home position; the slot maps and isComplete are left
    /// as they are.
    /// </summary>
    private void AutoFindHole()
    {
        for (int i = 0; i < blueGroups.childCount; i++)
        {
            blueGroups.GetChild(i).localPosition = bluePoss[i];
        }
        for (int i = 0; i < yellowGroups.childCount; i++)
        {
            yellowGroups.GetChild(i).localPosition = yellowPoss[i];
        }
    }
}
