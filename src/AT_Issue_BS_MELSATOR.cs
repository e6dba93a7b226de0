/*
 * Runs a stacking puzzle in which clicking items lifts a mask, and clicking the item at index 0
 * ends the task. InitATItem binds each item's click to SelectedItemOfIdx with that item's own
 * index. An index above 0 places its item on a preset stone position. Index 0 plays a short slide,
 * swaps the glass jar objects and completes the task; it also sets isOver, so every later click
 * does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Issue_BS_MELSATOR : AT_IssueTask
{
    /// <summary>
    /// 悲欢交集物品
    /// </summary>
    public AT_TaskItem[] items;

    /// <summary>
    /// 出现箱子
    /// </summary>
    public ElementContent box;
    /// <summary>
    /// 0:tg   1:hxp
    /// </summary>
    public Transform[] glassJars;
    /// <summary>
    /// 遮罩
    /// </summary>
    public Transform mask;

    /// <summary>
    /// Preset local positions for items 1 to 5, read as stonePoss[idx - 1].
    /// </summary>
    Vector3[] stonePoss = new Vector3[5] { new Vector3(3.16f, 4.16f, 0), new Vector3(3.11f, 3.85f, 0), new Vector3(3.25f, 4.22f, 0), new Vector3(3.1f, 4.2f, 0), new Vector3(3.2f, 4.2f, 0), };

    protected override void InitATItem()
    {
        InitEvent();
    }

    /// <summary>
    /// 初始化物品点击事件
    /// </summary>
    void InitEvent()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Copies the loop variable so each closure keeps its own index.
            int idx = i;
            items[i].ElementContent.SetL_ClickAction(delegate
            {
                SelectedItemOfIdx(idx);
            });

            HCUtils.DLog(items[i].transform.localPosition);
        }
    }

    bool isOver;

    /// <summary>
    /// 选择物品
    /// </summary>
    /// <param name="idx"></param>
    void SelectedItemOfIdx(int idx)
    {
        if (isOver)
            return;

        if(idx == 0)
        {
            Transform t = items[0].transform;
            t.localPosition = new Vector3(3.1f, 4.2f);
            t.DOLocalMoveX(3.6f, 0.5f).OnComplete(delegate
            {
                HCUtils.Hide(glassJars[0]);
                HCUtils.Show(glassJars[1]);

                HCUtils.Hide(t);
                CompleteTask(Vector3.zero);
            });

            // Sets the mask to a fixed height, whatever earlier clicks had lifted it to.
            mask.localPosition = new Vector3(0, 0.27f);

            isOver = true;
            return;
        }
        mask.localPosition += new Vector3(0, 0.07f); 
        // Item 1 takes stonePoss[0]; with five entries, the indices used here run from 1 to 5.
        items[idx].transform.localPosition = stonePoss[idx - 1];
        // Lower indices draw on top: item 1 gets order 28 and item 5 gets 24.
        items[idx].ElementContent.SprteR.sortingOrder = 29 - idx;
        items[idx].ElementContent.SetBoxState(false);
    }
}
