/*
 * A memory matching game. Each element's face is sps[p_types[i]], and sps[0] is the hidden face.
 * InitTask shuffles the element positions and hides every face. ClickAchieveItem turns up two
 * elements at a time. A matching pair stays open; a mismatch is shown for one second and then
 * hidden again. Once four pairs are open, clicking the remaining unmatched element completes the
 * task.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class AT_IssueTask_ZZWW_TT : AT_IssueTask
{
    //5表示未匹配的，其他相同数字表示一组
    int[] p_types = new int[] { 1, 2, 3, 4, 1, 2, 3, 4, 5 };

    /// <summary>
    /// Index of the first element of the current pair, or -1 when no element is waiting for a
    /// partner.
    /// </summary>
    int lastIndex = -1;

    List<Vector3> poss;

    List<int> womanIdxs;

    public List<Sprite> sps;

    private List<int> openedIdxs = new List<int>();

    /// <summary>
    /// True while a mismatched pair is shown, blocking clicks until the one-second tween hides it.
    /// </summary>
    private bool isClick;

    private bool isEnd;

    public override void InitTask()
    {
        base.InitTask();

        poss = new List<Vector3>();
        womanIdxs = new List<int>();
        for (int i = 0; i < ATelements.Count; i++)
        {
            poss.Add(ATelements[i].transform.localPosition);
            womanIdxs.Add(i);
        }

        //打乱位置
        RandomArrayOrder(womanIdxs);
        
        for (int i = 0; i < ATelements.Count; i++)
        {
            // womanIdxs is a shuffled permutation, and element i takes the position at womanIdxs'
            // index of i. Example: with [2, 0, 1], element 0 moves to poss[1].
            ATelements[i].transform.localPosition = poss[womanIdxs.IndexOf(i)];
        }

        InitView();
    }

    private void InitView()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SprteR.sprite = sps[0];
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (lastIndex == clickItemIndex)
        {
            return;
        }
        if (openedIdxs.IndexOf(clickItemIndex) >= 0)
        {
            return;
        }

        // isEnd is true only after eight matched elements, so this click must be on the element
        // with type 5.
        if (isEnd)
        {
            CompleteTask(Vector3.zero);
        }

        if (!isClick)
        {
            isClick = true;
            //显示图片
            ATelements[clickItemIndex].ElementContent.SprteR.sprite = sps[p_types[clickItemIndex]];

            //进行判断，一致就成功，不一致就还原
            if (lastIndex >= 0)
            {
                //中断了
                if (p_types[lastIndex] != p_types[clickItemIndex])
                {
                    HCUtils.TimeTween(1, null, () =>
                    {
                        isClick = false;
                        ATelements[clickItemIndex].ElementContent.SprteR.sprite = sps[0];
                        ATelements[lastIndex].ElementContent.SprteR.sprite = sps[0];

                        //重置
                        lastIndex = -1;
                    });
                }
                else
                {
                    openedIdxs.Add(lastIndex);
                    openedIdxs.Add(clickItemIndex);

                    isClick = false;

                    lastIndex = -1;

                    // p_types has 9 entries, so the end is reached at 8 opened elements, leaving
                    // only the type-5 element.
                    isEnd = openedIdxs.Count == p_types.Length - 1;
                }
            }       
            else
            {
                lastIndex = clickItemIndex;
                isClick = false;
            }
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }

    public override void TaskGot()
    {
        base.TaskGot();

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].Init_Chat(false, "");
        }
    }

    /// <summary>
    /// 随机打乱集合中元素
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="list"></param>
    private void RandomArrayOrder<T>(List<T> list)
    {
        // Fisher–Yates shuffle: each index from the end swaps with a random index from 0 to
        // itself, inclusive.
        System.Random rd = new System.Random();
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = rd.Next(i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
