/*
 * Lays out a list of data entries as pooled item views inside a Unity ScrollRect, growing from one
 * of four start edges, and animates inserts, removals and reordering with DOTween. BuildContent
 * stores a template and the data. ReloadData then renumbers each entry's _itemIndex, sizes the
 * content and calls FillItems, which places views through CreateItem one Spacing past the chain's
 * tail until the visible window is covered. itemsLinkedList holds the placed views in data order,
 * while _scrollViewItems holds every view built; with a fixed pool, view i is bound to entry i
 * after a reload, and the animation coroutines rely on that. The coroutines move each view's first
 * child rather than the view, so the layout set by CreateItem stays put, then reload and zero the
 * children to snap the rebound views back.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

[RequireComponent(typeof(RectTransform), typeof(ScrollRect))]
public class ScrollViewResue : MonoBehaviour
{
    /// <summary>
    /// Every layout method branches on this value: the two Vertical values scroll on y and the two
    /// Horizontal values on x. Which value falls into a method's final else differs from method to
    /// method, and a new value would land in each of those else branches.
    /// </summary>
    public SvrollViewDirection ScrollDirection;

    /// <summary>
    /// Template set by BuildContent. It is cloned for every new view and also read for the item
    /// size and pivot, so BuildContent must run before ReloadData, FillItems or Nevigate.
    /// </summary>
    private GameObject itemObject;
    /// <summary>
    /// The scroll view's own rect. Its height or width is the floor for the content length in
    /// ReloadData and the window length in ActiveTailEdge.
    /// </summary>
    private RectTransform rectTransform;
    public ScrollRect scrollRect;
    private Vector2 scrollPosition;
    [HideInInspector]
    public RectTransform contentRectTransform;

    [Header("对象最大个数，-1为动态扩容"),Space(20)]
    public int _poolCount;

    [Header("初始偏移(绝对值)")]
    public float _initialOffset;



    /// <summary>
    /// Views currently placed, with DataIndex rising from First to Last; its two ends give
    /// CellsHeadEdge and CellsTailEdge. ReloadData empties it without touching the views,
    /// CreateItem appends to it, and the two Move methods rotate one view from one end to the
    /// other.
    /// </summary>
    readonly LinkedList<ScrollViewItemBase> itemsLinkedList = new();
    /// <summary>
    /// Source entries. ReloadData rewrites each _itemIndex to its list position, so between reloads
    /// _itemIndex still holds the position the entry had at the last reload; SortOfder and
    /// BulkRemove read it to find which view showed an entry.
    /// </summary>
    public List<IScrollViewItemDataBase> itemDataList = new();
    /// <summary>
    /// Every view built, in build order; nothing here removes from it. The coroutines index it both
    /// by slot and by an entry's old _itemIndex, so those indexes must stay below its count.
    /// </summary>
    public List<ScrollViewItemBase> _scrollViewItems = new();
    public float Spacing = 20;
    /// <summary>
    /// BulkRemove resets this to zero and raises it once per surviving entry. BulkInsert reads the
    /// leftover value to choose how many views at the end of the pool it shows at rest.
    /// </summary>
    private int _moveCount;

    #region  方法


    /// <summary>
    /// Fetches the two required components, anchors the content for ScrollDirection and clears
    /// scroll listeners. No views exist until BuildContent is called.
    /// </summary>
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        scrollRect = GetComponent<ScrollRect>();

        ScrollInit();
        AddActionForOnValueChanged();
    }

    /// <summary>
    /// Zeroes only the horizontal offsets. For the vertical directions, whose anchors stretch
    /// across the width, this makes the content span the full width again and leaves its vertical
    /// extent alone.
    /// </summary>
    public void RestContent()
    {
        contentRectTransform.offsetMin = new Vector2(0f, contentRectTransform.offsetMin.y);
        contentRectTransform.offsetMax = new Vector2(0f, contentRectTransform.offsetMax.y);
    }

    /// <summary>
    /// Enabling turns on only the axis that matches ScrollDirection; disabling turns off both axes.
    /// </summary>
    public void EnableScrollViewDrag(bool _isenable)
    {
        if (_isenable)
        {
            scrollRect.horizontal = ScrollDirection == SvrollViewDirection.Horizontal_Start_Right || ScrollDirection == SvrollViewDirection.Horizontal_Starty_Left;
            scrollRect.vertical = ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom || ScrollDirection == SvrollViewDirection.Vertical_Start_Up;
        }
        else
        {
            scrollRect.horizontal = _isenable;
            scrollRect.vertical = _isenable;
        }

    }

    #region  ScrollInit

    /// <summary>
    /// Moves the content's anchors and pivot to the edge where the first item sits. Growing
    /// sizeDelta along the scroll axis then extends the content away from that edge: upward from
    /// the bottom, downward from the top, leftward from the right or rightward from the left.
    /// </summary>
    public void ScrollInit()
    {
        contentRectTransform = scrollRect.content.GetComponent<RectTransform>();
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            contentRectTransform.anchorMin = new Vector2(0, 0);
            contentRectTransform.anchorMax = new Vector2(1, 0);
            contentRectTransform.pivot = new Vector2(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            contentRectTransform.anchorMin = Vector2.up;
            contentRectTransform.anchorMax = Vector2.one;
            contentRectTransform.pivot = new Vector2(0, 1);
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
        {
            contentRectTransform.pivot = new Vector2(1, 1);
            contentRectTransform.anchorMin = new Vector2(1, 0);
            contentRectTransform.anchorMax = new Vector2(1, 1);
        }
        else
        {
            contentRectTransform.pivot = new Vector2(0, 0);
            contentRectTransform.anchorMin = Vector2.zero;
            contentRectTransform.anchorMax = Vector2.up;
        }
        contentRectTransform.anchoredPosition = Vector2.zero;
        // With the cross axis anchored at both ends, a zero sizeDelta makes the content exactly as
        // wide or tall as its parent on that axis; ReloadData sets the scroll-axis length later.
        contentRectTransform.sizeDelta = Vector2.zero;
    }


    #endregion

    #region 滑动相关
    public void AddActionForOnValueChanged()
    {
        // Only clears the listeners already on onValueChanged; this method registers none.
        scrollRect.onValueChanged?.RemoveAllListeners();
    }

    public void RemoveActionForOnValueChanged()
    {

    }

    /// <summary>
    /// Computes a normalized scroll position that puts the item at index near the middle of the
    /// viewport and tweens there. An index outside itemDataList returns at once without running the
    /// callback.
    /// </summary>
    public void Nevigate(int index, Action _overAction = null)
    {
        if (index < 0 || index >= itemDataList.Count)
        {
            return;
        }
        Vector2 tempvec;
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            // Worked example for the vertical branches: item height 100, Spacing 20, pivot y 0.5,
            // viewport 400, content 1200 and index 5 give m = 4 * 120 + 50 = 530. Subtracting half
            // the viewport gives 330, and 330 / 800 = 0.4125. Clamp01 pins targets near either end
            // to 0 or 1.
            float m = (index - 1) * (GetItemSize() + Spacing) + GetItemSize() * (1 - itemObject.GetComponent<RectTransform>().pivot.y);
            m -= scrollRect.viewport.rect.height * 0.5f;
            tempvec = new Vector2(0, Mathf.Clamp01(m / (scrollRect.content.rect.height - scrollRect.viewport.rect.height)));
        }
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            float m = (index - 1) * (GetItemSize() + Spacing) + GetItemSize() * (1 - itemObject.GetComponent<RectTransform>().pivot.y);
            m -= scrollRect.viewport.rect.height * 0.5f;
            // A normalized y of 1 is the top, where Vertical_Start_Up places the first item, so
            // the ratio is reversed; the example above gives 1 - 0.4125 = 0.5875.
            tempvec = new Vector2(0, Mathf.Clamp01(1 - m / (scrollRect.content.rect.height - scrollRect.viewport.rect.height)));
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Starty_Left)
        {
            float m = (index - 1) * (GetItemSize() + Spacing) + GetItemSize() * (1 - itemObject.GetComponent<RectTransform>().pivot.x);
            m -= scrollRect.viewport.rect.width * 0.5f;
            tempvec = new Vector2(Mathf.Clamp01(m / (scrollRect.content.rect.width - scrollRect.viewport.rect.width)), 0);
        }
        else
        {
            float m = (index - 1) * (GetItemSize() + Spacing) + GetItemSize() * (1 - itemObject.GetComponent<RectTransform>().pivot.x);
            m -= scrollRect.viewport.rect.width * 0.5f;
            // This final branch serves Horizontal_Start_Right, whose first item sits at the right
            // end where normalized x is 1, so the ratio is reversed as in Vertical_Start_Up.
            tempvec = new Vector2(Mathf.Clamp01(1 - m / (scrollRect.content.rect.width - scrollRect.viewport.rect.width)), 0);
        }

        // Only the scroll axis is compared. The other component of tempvec is 0, and the tween
        // drives that axis to 0 as well.
        if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right || ScrollDirection == SvrollViewDirection.Horizontal_Starty_Left)
        {
            // If the target equals the current normalized position, no tween runs, and the
            // callback fires at once.
            if (Mathf.Approximately(tempvec.x, scrollRect.normalizedPosition.x))
            {
                _overAction?.Invoke();
                return;
            }
        }
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom || ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            if (Mathf.Approximately(tempvec.y, scrollRect.normalizedPosition.y))
            {
                _overAction?.Invoke();
                return;
            }
        }

        // Tweens normalizedPosition through getter and setter lambdas over 0.6 seconds; the
        // callback runs in OnComplete.
        DOTween.To(() => scrollRect.normalizedPosition, x => scrollRect.normalizedPosition = x, tempvec, 0.6f).OnComplete(() =>
        {
            _overAction?.Invoke();
        }); ;
    }

    #endregion
    #region 数据添加相关
    /// <summary>
    /// Copies the entries into this component's own list, so later changes to the caller's list are
    /// not seen, and then rebuilds the layout.
    /// </summary>
    public void BuildContent(GameObject go, List<IScrollViewItemDataBase> dataList)
    {
        itemObject = go;

        itemDataList.Clear();
        itemDataList.AddRange(dataList);
        ReloadData();
    }

    /// <summary>
    /// Tops up the chain after a scroll and then records the position.
    /// </summary>
    private void OnScrolled(Vector2 pos)
    {

        FillItems();

        scrollPosition = pos;
    }


    #endregion

    public void ReloadData()
    {
        // Runs first so that each entry's _itemIndex matches its position after any insert, remove
        // or reorder made before this reload.
        FlashDataIndex();
        Vector2 currentPos = scrollRect.normalizedPosition;
        Vector2 sizeDelta = scrollRect.content.sizeDelta;
        // allvalue = _initialOffset + n * size + (n - 1) * Spacing. With 5 items of 100, Spacing
        // 20 and offset 10, that is 10 + 500 + 80 = 590. With 2 items it is 230, and against a
        // view 400 tall the content stays 400. An empty list also yields the view's size.
        float allvalue = 0;
        for (int i = 0; i < itemDataList.Count; i++)
        {
            allvalue += GetItemSize() + (i > 0 ? Spacing : _initialOffset);
        }
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom || ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            sizeDelta.y = allvalue > rectTransform.rect.height ? allvalue : rectTransform.rect.height;
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right || ScrollDirection == SvrollViewDirection.Horizontal_Starty_Left)
        {
            sizeDelta.x = allvalue > rectTransform.rect.width ? allvalue : rectTransform.rect.width;
        }

        scrollRect.content.sizeDelta = sizeDelta;

        // Forgetting the chain leaves every view where it is. FillItems restarts at data index 0,
        // and with a fixed pool CreateItem then takes view i for index i and repositions it.
        // Nothing here changes the scroll position.
        itemsLinkedList.Clear();
        FillItems();
    }

    /// <summary>
    /// Clones the template, runs Init and adds the clone to the pool without parenting or placing
    /// it; CreateItem does those steps.
    /// </summary>
    public void BuildOneScrollViewItem()
    {
        var go = Instantiate(itemObject).GetComponent<ScrollViewItemBase>();
        go.Init();
        _scrollViewItems.Add(go);
    }
    #region  Item的创建 
    /// <summary>
    /// Picks a view for index and binds it. It copies the content's anchors onto the view so its
    /// offsets are measured from the same start edge, then parents it, places it one Spacing past
    /// the chain's tail and appends it.
    /// </summary>
    private void CreateItem(int index)
    {
        ScrollViewItemBase item = null;
        // With a fixed pool, views are created until the pool is full. After that, the view is
        // picked by data index, which assumes view i is laid out for entry i. If _poolCount is
        // zero or less, a view outside the chain is reused, or a new one is built.
        if (_poolCount > 0)
        {
            if (_scrollViewItems.Count < _poolCount)
            {
                item = Instantiate(itemObject).GetComponent<ScrollViewItemBase>();
                item.Init();
                _scrollViewItems.Add(item);
            }
            else
            {
                // An index at or past _scrollViewItems.Count throws ArgumentOutOfRangeException.
                // The catch finds item still null and returns before binding or placing anything.
                try
                {
                    item = _scrollViewItems[index];
                }
                catch (Exception e)
                {
                    if (item == null)
                    {
                        return;
                    }
                }

            }
        }
        else
        {
            // Takes the first pooled view that is not in the chain. Contains walks the list, so
            // this costs pool size times chain length. When every view is in use, a new one is
            // built and taken from the end of the pool.
            item = _scrollViewItems.Find(v => !itemsLinkedList.Contains(v));
            if (item == null)
            {
                BuildOneScrollViewItem();
                item = _scrollViewItems[_scrollViewItems.Count - 1];
            }
        }
        // 更新
        UpdateItem(item, index);

        item.SetAnchors(scrollRect.content.anchorMin, scrollRect.content.anchorMax);
        // Passing false keeps the view's local anchors and offsets rather than its world position,
        // so the edge values set next are relative to the content.
        item.transform.SetParent(scrollRect.content.transform, false);
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            // Each new view starts one Spacing past the tail view's far edge: if the tail's Top is
            // 110 and Spacing is 20, the new Bottom is 130. The first view starts at
            // _initialOffset.
            item.Bottom = (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Top + Spacing : _initialOffset;
            item.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            // Offsets grow negative downward from the top-anchored content. The first Top is
            // -_initialOffset, and each later Top is the tail's Bottom minus Spacing.
            item.Top = (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Bottom - Spacing : -_initialOffset;
            item.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
        {
            // Same as Vertical_Start_Up, mirrored onto the x axis and moving leftward from the
            // right edge.
            item.Right = (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Left - Spacing : -_initialOffset;
            item.SetOffsetVertical(0, 0);
        }
        else
        {
            item.Left = (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Right + Spacing : _initialOffset;
            item.SetOffsetVertical(0, 0);
        }


        itemsLinkedList.AddLast(item);
    }
    #endregion

    /// <summary>
    /// DataIndex is stored even when it is out of range, but data is pushed only for a valid index.
    /// A view bound past either end of the list therefore keeps its earlier content while reporting
    /// the new index.
    /// </summary>
    private void UpdateItem(ScrollViewItemBase cell, int index)
    {
        cell.DataIndex = index;
        if (cell.DataIndex >= 0 && cell.DataIndex < itemDataList.Count)
        {
            cell.UpdateSetDataToItem(itemDataList[cell.DataIndex]);
        }
    }
    #region Item的刷新

    /// <summary>
    /// Example in Vertical_Start_Bottom at rest, taking each Top as Bottom plus height: a view 400
    /// tall, items of 100, Spacing 20 and offset 10 give tail edges 110, 230, 350 and 470. Each of
    /// the first three passes the check (350 + 20 = 370 &lt;= 400), so four views are placed.
    /// </summary>
    private void FillItems()
    {
        // An empty chain always gets a view for index 0 first. This happens even when itemDataList
        // is empty, and then UpdateItem leaves that view's content unset.
        if (itemsLinkedList.Count == 0)
        {
            //原理链表没创建刷新一次
            CreateItem(0);
        }
        if (_poolCount > 0)
        {
            // With a fixed pool, the check runs once, and then up to _poolCount creations are
            // attempted in a single pass. The pass stops at the data count, and any creation past
            // the pool size returns early without adding anything.
            if (CellsTailEdge + Spacing <= ActiveTailEdge)
            {
                Debug.Log("进入刷新步骤");
                // Example: with _poolCount 6 and 10 entries on the first build, view 0 already
                // exists and indexes 1 to 5 build views 1 to 5. Index 6 finds the pool full and
                // returns, so six views show entries 0 to 5.
                for (int i = 0; i < _poolCount && itemsLinkedList.Last.Value.DataIndex + 1 < itemDataList.Count; i++)
                {
                    CreateItem(itemsLinkedList.Last.Value.DataIndex + 1);
                }
            }


        }
        else
        {
            // add rows at the end of rows
            while (CellsTailEdge + Spacing <= ActiveTailEdge)
            {
                // create the new row
                CreateItem(itemsLinkedList.Last.Value.DataIndex + 1);
            }
        }

    }

    /// <summary>
    /// 刷新ITEM数据的index
    /// </summary>
    public void FlashDataIndex()
    {
        // Called at the start of ReloadData. The coroutines read _itemIndex before their own
        // reload to learn where an entry was laid out last time.
        for (int i = 0; i < itemDataList.Count; i++)
        {
            itemDataList[i]._itemIndex = i;
        }
    }

    /// <summary>
    /// While the tail view lies wholly beyond the window, MoveCellLastToFirst puts it before the
    /// head; while the head view lies wholly before the window, MoveCellFirstToLast puts it after
    /// the tail. The sign that picks each loop flips between directions, because normalized
    /// position runs away from the start edge for Bottom and Left but toward it for Up and Right.
    /// </summary>
    private void ReuseItems(Vector2 scrollVector)
    {
        if (itemsLinkedList.Count == 0)
        {
            return;
        }

        // move rows which are out of TOP viewport
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            // move items from TOP to the BOTTOM
            if (scrollVector.y < 0)
            {
                // Example: with item size 100 and a window far edge of 400, a tail edge of 590
                // gives 490 >= 400, so the tail view is entirely past the window and is moved.
                while (CellsTailEdge - GetItemSize() >= ActiveTailEdge)
                {
                    MoveCellLastToFirst();
                }
            }
            // move items from BOTTOM to the TOP
            else if (scrollVector.y > 0)
            {
                while (CellsHeadEdge + GetItemSize() <= ActiveHeadEdge)
                {
                    MoveCellFirstToLast();
                }
            }
        }
        // move rows which are out of BOTTOM viewport
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            // move items from BOTTOM to the TOP
            if (scrollVector.y > 0)
            {
                while (CellsTailEdge - GetItemSize() >= ActiveTailEdge)
                {
                    MoveCellLastToFirst();
                }
            }
            // move items from TOP to the BOTTOM
            else if (scrollVector.y < 0)
            {
                while (CellsHeadEdge + GetItemSize() <= ActiveHeadEdge)
                {
                    MoveCellFirstToLast();
                }
            }
        }
        // move columns which are out of RIGHT viewport
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
        {
            // move items from RIGHT to the LEFT
            if (scrollVector.x > 0)
            {
                while (CellsTailEdge - GetItemSize() >= ActiveTailEdge)
                {
                    MoveCellLastToFirst();
                }
            }
            // move items from LEFT to the RIGHT
            else if (scrollVector.x < 0)
            {
                while (CellsHeadEdge + GetItemSize() <= ActiveHeadEdge)
                {
                    MoveCellFirstToLast();
                }
            }
        }
        // move columns which are out of LEFT viewport
        else
        {
            // move items from LEFT to the RIGHT
            if (scrollVector.x > 0)
            {
                while (CellsHeadEdge + GetItemSize() <= ActiveHeadEdge)
                {
                    MoveCellFirstToLast();
                }
            }
            // move items from RIGHT to the LEFT
            else if (scrollVector.x < 0)
            {
                while (CellsTailEdge - GetItemSize() >= ActiveTailEdge)
                {
                    MoveCellLastToFirst();
                }
            }
        }
    }

    /// <summary>
    /// Rebinds the head view to the index after the tail's and places it one Spacing past the tail.
    /// The index is not bounded here; past the end, UpdateItem skips the data push.
    /// </summary>
    private void MoveCellFirstToLast()
    {
        if (itemsLinkedList.Count == 0)
        {
            return;
        }

        // modify
        var firstCell = itemsLinkedList.First.Value;
        var lastCell = itemsLinkedList.Last.Value;

        UpdateItem(firstCell, lastCell.DataIndex + 1);

        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            firstCell.Bottom = lastCell.Top + Spacing;
            firstCell.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            firstCell.Top = lastCell.Bottom - Spacing;
            firstCell.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
        {
            firstCell.Right = lastCell.Left - Spacing;
            firstCell.SetOffsetVertical(0, 0);
        }
        else
        {
            firstCell.Left = lastCell.Right + Spacing;
            firstCell.SetOffsetVertical(0, 0);
        }

        // refresh linked list
        itemsLinkedList.RemoveFirst();
        itemsLinkedList.AddLast(firstCell);
    }

    /// <summary>
    /// Mirror of MoveCellFirstToLast: the tail view takes the index before the head's, which can
    /// reach -1, and is placed one Spacing before the head.
    /// </summary>
    private void MoveCellLastToFirst()
    {
        if (itemsLinkedList.Count == 0)
        {
            return;
        }

        // modify
        var lastCell = itemsLinkedList.Last.Value;
        var firstCell = itemsLinkedList.First.Value;

        UpdateItem(lastCell, firstCell.DataIndex - 1);

        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
        {
            lastCell.Top = firstCell.Bottom - Spacing;
            lastCell.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            lastCell.Bottom = firstCell.Top + Spacing;
            lastCell.SetOffsetHorizontal(0, 0);
        }
        else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
        {
            lastCell.Left = firstCell.Right + Spacing;
            lastCell.SetOffsetVertical(0, 0);
        }
        else
        {
            lastCell.Right = firstCell.Left - Spacing;
            lastCell.SetOffsetVertical(0, 0);
        }

        // refresh linked list
        itemsLinkedList.RemoveLast();
        itemsLinkedList.AddFirst(lastCell);
    }

    #endregion
    #region Item的线管理

    /// <summary>
    /// Layout uses the template's size for every view, so all items are treated as the same length
    /// along the scroll axis.
    /// </summary>
    private float GetItemSize()
    {
        if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom || ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
        {
            return itemObject.GetComponent<RectTransform>().rect.height;
        }
        return itemObject.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// How far the content has scrolled from its start edge. The sign is chosen per direction so
    /// the value grows as the user moves away from the first item; for Vertical_Start_Bottom the
    /// content slides down, which makes anchoredPosition.y negative.
    /// </summary>
    private float ActiveHeadEdge
    {
        get
        {
            if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
            {
                return -scrollRect.content.anchoredPosition.y;
            }
            else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
            {
                return scrollRect.content.anchoredPosition.y;
            }
            else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
            {
                return scrollRect.content.anchoredPosition.x;
            }

            return -scrollRect.content.anchoredPosition.x;
        }
    }

    /// <summary>
    /// ActiveHeadEdge plus the scroll view's own length on the scroll axis, which gives the far end
    /// of the visible window on the same scale.
    /// </summary>
    private float ActiveTailEdge
    {
        get
        {
            if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
            {
                return -scrollRect.content.anchoredPosition.y + rectTransform.rect.height;
            }
            else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
            {
                return scrollRect.content.anchoredPosition.y + rectTransform.rect.height;
            }
            else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
            {
                return scrollRect.content.anchoredPosition.x + rectTransform.rect.width;
            }
            return -scrollRect.content.anchoredPosition.x + rectTransform.rect.width;
        }
    }

    /// <summary>
    /// Distance of first cell's head edge from content's local position.
    /// </summary>
    private float CellsHeadEdge
    {
        // The sign is flipped like ActiveHeadEdge so the value compares directly with the window
        // edges; an empty chain reads as 0.
        get
        {
            if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
            {
                return (itemsLinkedList.Count > 0) ? itemsLinkedList.First.Value.Bottom : 0;
            }
            else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
            {
                return (itemsLinkedList.Count > 0) ? -itemsLinkedList.First.Value.Top : 0;
            }
            else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
            {
                return (itemsLinkedList.Count > 0) ? -itemsLinkedList.First.Value.Right : 0;
            }
            return (itemsLinkedList.Count > 0) ? itemsLinkedList.First.Value.Left : 0;
        }
    }

    /// <summary>
    /// Distance of last cell's tail edge from content's local position.
    /// </summary>
    private float CellsTailEdge
    {
        // Uses the same scale as CellsHeadEdge but is taken at the last view's far edge; it is 0
        // when the chain is empty.
        get
        {
            if (ScrollDirection == SvrollViewDirection.Vertical_Start_Bottom)
            {
                return (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Top : 0;
            }
            else if (ScrollDirection == SvrollViewDirection.Vertical_Start_Up)
            {
                return (itemsLinkedList.Count > 0) ? -itemsLinkedList.Last.Value.Bottom : 0;
            }
            else if (ScrollDirection == SvrollViewDirection.Horizontal_Start_Right)
            {
                return (itemsLinkedList.Count > 0) ? -itemsLinkedList.Last.Value.Left : 0;
            }
            return (itemsLinkedList.Count > 0) ? itemsLinkedList.Last.Value.Right : 0;
        }
    }
    #endregion
    #endregion
    #region API
    public void ControlScrollToTop(Action _action)
    {
        // Tweens to (1, 1) over half a second with Ease.InBack, which dips backward before moving;
        // that target is the top for vertical lists and the right end for horizontal ones.
        DOTween.To(() => scrollRect.normalizedPosition, x => scrollRect.normalizedPosition = x, Vector2.one, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            _action?.Invoke();
        });
    }

    /// <summary>
    /// Linear search by GetItemID that returns the first matching position, or -1 when no entry
    /// matches.
    /// </summary>
    public int GetIndexInItemData(int _dataid)
    {
        for (int i = 0; i < itemDataList.Count; i++)
        {
            if (itemDataList[i].GetItemID() == _dataid)
            {
                return i;
            }
        }
        return -1;
    }

    #region  排序
    public void SortOrders(int _insertIndex, Action _action = null)
    {
        EnableScrollViewDrag(false);
        StartCoroutine(SortOfder(_insertIndex, _action));
    }

    /// <summary>
    /// Moves every entry whose IsCompleted is true to the front, keeping the relative order in both
    /// groups, animates the views toward their new slots and then reloads. Each entry must be an
    /// OrderWindowItemData, because as yields null for any other type and reading IsCompleted would
    /// then throw.
    /// </summary>
    IEnumerator SortOfder(int _insertIndex, Action _action = null)
    {
        OrderWindowItemData _tempdata = null;

        List<OrderWindowItemData> _tempLsit = new();

        // Walking backward and inserting at 0 keeps the original order. For [A, B, C, D] with B
        // and D completed, the temporary list becomes [B, D] and [A, C] remains, so the result is
        // [B, D, A, C].
        for (int i = itemDataList.Count - 1; i >= 0; i--)
        {
            _tempdata = itemDataList[i] as OrderWindowItemData;
            if (_tempdata.IsCompleted)
            {
                itemDataList.RemoveAt(i);
                _tempLsit.Insert(0, _tempdata);
            }
        }
        itemDataList.InsertRange(0, _tempLsit);

        for (int i = 0; i < _scrollViewItems.Count && i < itemDataList.Count; i++)
        {
            // A copy made per iteration, so the OnComplete lambda, which runs after the loop ends,
            // reads this slot and not the final value of i.
            int index = i;
            // This indexes itemDataList with a view index, so the loop stops at the shorter
            // list.
            if (index != itemDataList[index]._itemIndex && itemDataList[index]._itemIndex < _scrollViewItems.Count)
            {
                _tempdata = itemDataList[index] as OrderWindowItemData;
                if (_tempdata.IsCompleted)
                {
                    _scrollViewItems[itemDataList[index]._itemIndex].transform.DOScale(0.9f, 0.175f).OnComplete(() =>
                    {
                        _scrollViewItems[itemDataList[index]._itemIndex].transform.DOScale(1f, 0.175f);
                    });
                }
                // The view that held the entry at its old position slides its first child to the
                // world position of the view for the new slot; in the example, B moves from view 1
                // to view 0's place.
                _scrollViewItems[itemDataList[index]._itemIndex].transform.GetChild(0).DOMove(_scrollViewItems[index].transform.position, 0.35f);
            }
        }

        // 0.36 seconds outlasts the 0.35-second moves, so the reload happens after they end. The
        // reload rebinds each view to its new entry in place, and zeroing the children snaps the
        // slid content back onto them.
        yield return new WaitForSeconds(0.36f);

        ReloadData();

        for (int i = 0; i < _scrollViewItems.Count; i++)
        {
            _scrollViewItems[i].transform.GetChild(0).localPosition = Vector3.zero;
        }
        _action?.Invoke();
        EnableScrollViewDrag(true);
        yield return null;
    }



    #endregion



    public void BulkInsertItemForDirect(int _insertIndex, List<IScrollViewItemDataBase> _insertItemDatas, Action _action = null)
    {
        EnableScrollViewDrag(false);
        StartCoroutine(BulkInsertForDirect(_insertIndex, _insertItemDatas, _action));
    }


    /// <summary>
    /// Pushes every content child from _insertIndex on down by one slot per inserted entry,
    /// reloads, then slides the new entries in from the left one by one.
    /// </summary>
    IEnumerator BulkInsertForDirect(int _insertIndex, List<IScrollViewItemDataBase> _insertItemDatas, Action _action = null)
    {
        //向下移动
        for (int i = _insertIndex; i < contentRectTransform.transform.childCount; i++)
        {
            Transform _temptran = contentRectTransform.transform.GetChild(i).GetChild(0);
            _temptran.DOScale(0.9f, 0.175f).OnComplete(() =>
            {
                _temptran.DOScale(1f, 0.175f);
            });
            // Example: two inserted items of height 100 with Spacing 20 move each child down by
            // 240 over 0.35 seconds. _temptran is declared inside the loop, so each OnComplete
            // closure scales its own child.
            _temptran.DOLocalMoveY(_temptran.localPosition.y - (GetItemSize() + Spacing) * _insertItemDatas.Count, 0.35f).SetEase(Ease.InOutBack);
        }

        yield return new WaitForSeconds(0.35f);

        // Inserting each item at the same index places the items in reverse: [X, Y] inserted at 2
        // puts Y at 2 and X at 3.
        for (int i = 0; i < _insertItemDatas.Count; i++)
        {
            itemDataList.Insert(_insertIndex, _insertItemDatas[i]);
        }
        ReloadData();
        // After the reload, these views show the entries that were visually pushed into their
        // slots, so their children return to local zero.
        for (int i = _insertIndex + _insertItemDatas.Count; i < contentRectTransform.transform.childCount; i++)
        {
            contentRectTransform.transform.GetChild(i).GetChild(0).localPosition = new Vector3(0, 0);
        }


        //移动插入值
        for (int i = _insertIndex; i < (_insertIndex + _insertItemDatas.Count) && i < _scrollViewItems.Count; i++)
        {
            // Each inserted slot's child starts one screen width to the left and eases back with
            // OutBack, 0.0214 seconds apart, calling PlayAudioOrderFlash each time; the loop stops
            // at the end of the pool.
            _scrollViewItems[i].transform.GetChild(0).localPosition = new Vector3(-Screen.width, 0);
            _scrollViewItems[i].transform.GetChild(0).DOLocalMoveX(0, 0.35f).SetEase(Ease.OutBack);
            Singleton<AudioSourceManager>.Instance.PlayAudioOrderFlash();
            yield return new WaitForSeconds(0.0214f);
        }

        yield return new WaitForSeconds(0.35f);
        _action?.Invoke();
        EnableScrollViewDrag(true);
    }



    public void BulkInsertItem(int _insertIndex, List<IScrollViewItemDataBase> _insertItemDatas, Action _action = null)
    {
        EnableScrollViewDrag(false);
        StartCoroutine(BulkInsert(_insertIndex, _insertItemDatas, _action));
    }

    /// <summary>
    /// Inserts and reloads with no shifting animation. It then hides every view's child one screen
    /// width to the left, brings the last _moveCount views back to rest and slides the inserted
    /// slots in.
    /// </summary>
    IEnumerator BulkInsert(int _insertIndex, List<IScrollViewItemDataBase> _insertItemDatas, Action _action = null)
    {
        //移动出现的位置变成不显示

        for (int i = 0; i < _insertItemDatas.Count; i++)
        {
            itemDataList.Insert(_insertIndex, _insertItemDatas[i]);
        }
        ReloadData();

        for (int i = 0; i < _scrollViewItems.Count; i++)
        {
            _scrollViewItems[i].transform.GetChild(0).localPosition = new Vector3(-Screen.width, 0);
        }
        // With _moveCount 0, as before any BulkRemove, i starts at Count - 1 and fails i >= Count,
        // so no view is restored. With a pool of 6 and _moveCount 4, views 5 down to 2 are
        // restored. Views neither restored nor inserted stay off-screen.
        for (int i = (_scrollViewItems.Count - 1); i >= (_scrollViewItems.Count - _moveCount); i--)
        {
            _scrollViewItems[i].transform.GetChild(0).localPosition = new Vector3(0, 0);
        }

        //移动插入值
        for (int i = _insertIndex; i < (_insertIndex + _insertItemDatas.Count); i++)
        {
            _scrollViewItems[i].transform.GetChild(0).DOLocalMoveX(0, 0.35f).SetEase(Ease.OutBack);
            Singleton<AudioSourceManager>.Instance.PlayAudioOrderFlash();

            yield return new WaitForSeconds(0.0214f);
        }
        yield return new WaitForSeconds(0.35f);
        _action?.Invoke();
        EnableScrollViewDrag(true);
    }


    public void BulkRemoveItem(List<int> _posindexs, Action _action = null)
    {
        EnableScrollViewDrag(false);
        StartCoroutine(BulkRemove(_posindexs, _action));
    }

    /// <summary>
    /// Removes the entries, slides their views out and moves the survivors' views down toward their
    /// new slots. No reload happens here, so views keep their old bindings and moved children until
    /// something reloads.
    /// </summary>
    IEnumerator BulkRemove(List<int> _posindexs, Action _action = null)
    {
        _moveCount = 0;
        //先删除数据
        for (int i = _posindexs.Count - 1; i >= 0; i--)
        {
            // Positions must be ascending and must refer to current entries; removing from the
            // last one back keeps the earlier positions valid. [1, 3] on [A, B, C, D, E] removes D
            // and then B, leaving [A, C, E].
            itemDataList.RemoveAt(_posindexs[i]);
        }

        //做消失动画
        for (int i = 0; i < _posindexs.Count; i++)
        {
           
            // The positions also index _scrollViewItems, so position p must be the view bound to
            // entry p, as it is after a fixed-pool reload.
            _scrollViewItems[_posindexs[i]].transform.GetChild(0).DOLocalMoveX(-Screen.width, 0.35f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.0214f);
        }

        //做刷新动画
        for (int i = itemDataList.Count - 1; i >= 0; i--)
        {
            Transform _tempRec = _scrollViewItems[itemDataList[i]._itemIndex].transform.GetChild(0);
            // _itemIndex still holds each survivor's position before removal. With five views and
            // B, D removed: E (4) gives 5 - 1 - 4 - 0 = 0 and stays. C (2) gives 4 - 2 - 1 = 1 and
            // moves down one slot. A (0) gives 4 - 0 - 2 = 2 and moves down two.
            int _countValue = _scrollViewItems.Count - 1 - itemDataList[i]._itemIndex - _moveCount;
            if (_countValue != 0)
            {
                _tempRec.DOScale(0.9f, 0.175f).OnComplete(() =>
                {
                    _tempRec.DOScale(1f, 0.175f);
                });
                _tempRec.DOLocalMoveY(_tempRec.localPosition.y - (GetItemSize() + Spacing) * _countValue, 0.35f).SetEase(Ease.InOutBack);
            }
            _moveCount++;
        }

        yield return new WaitForSeconds(0.35f);
        EnableScrollViewDrag(true);
        _action?.Invoke();
    }
    /// <summary>
    /// 插入对象数据和插入对象
    /// </summary>
    /// <param name="_insertIdex">插入的元素索引</param>
    /// <param name="_istertData">插入的data</param>
    public void InsertItem(int _insertIdex, IScrollViewItemDataBase _istertData, Action _action = null)
    {
        EnableScrollViewDrag(false);
        int startindex = _scrollViewItems[0].DataIndex;
        StartCoroutine(IInsert(_insertIdex, _istertData, _action));
    }

    /// <summary>
    /// Shifts the later children down one slot, inserts and reloads, then slides the new entry's
    /// view in from the right; dragging returns in the final tween's OnComplete.
    /// </summary>
    private IEnumerator IInsert(int _insertIdex, IScrollViewItemDataBase _istertData, Action _action)
    {

        //Item对象往下移动
        for (int i = _insertIdex; i < contentRectTransform.transform.childCount; i++)
        {
            // Relies on content child i being the view in slot i. Each child is lowered by one
            // item length plus Spacing over 0.3 seconds.
            var _tempTrans = contentRectTransform.transform.GetChild(i).GetChild(0);
            var _temppos = _tempTrans.localPosition;
            _tempTrans.DOLocalMoveY(_temppos.y - (GetItemSize() + Spacing), 0.3f);
        }

        yield return new WaitForSeconds(0.3f);

        itemDataList.Insert(_insertIdex, _istertData);
        ReloadData();


        // After the reload, each view past the insertion point shows the entry its predecessor had
        // pushed into its slot, so lifting the child back by one slot returns it to rest.
        for (int i = _insertIdex + 1; i < contentRectTransform.transform.childCount; i++)
        {
            var _tempTrans = contentRectTransform.transform.GetChild(i).GetChild(0);
            var _temppos = _tempTrans.localPosition;

            _tempTrans.localPosition = new Vector3(_temppos.x, _temppos.y + (GetItemSize() + Spacing));
        }

        // Setting (Screen.width, 0) also clears the one-slot drop left on the inserted view's
        // child before it slides in from the right.
        _scrollViewItems[_insertIdex].transform.GetChild(0).localPosition = new Vector3(Screen.width, 0);

        _scrollViewItems[_insertIdex].transform.GetChild(0).DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            _action?.Invoke();
            EnableScrollViewDrag(true);
        });

    }
    /// <summary>
    /// 移除对象由id
    /// </summary>
    /// <param name="_itemid">item池的索引</param>
    /// <param name="_dataindex">data的索引</param>
    /// <param name="_action"></param>
    public void RemoveItemForID(int _itemid, int _dataindex, Action _action = null)
    {
        // _itemid is a position in _scrollViewItems and _dataindex a position in itemDataList; -1
        // returns before anything changes.
        if (_itemid == -1)
        {
            return;
        }
        EnableScrollViewDrag(false);
        // The view's child slides right to HallCanvasSize.GetCavasSize().x over 0.3 seconds, and
        // only then does the removal coroutine start.
        _scrollViewItems[_itemid].transform.GetChild(0).DOLocalMoveX(HallCanvasSize.GetCavasSize().x, 0.3f).OnComplete(() =>
        {
            StartCoroutine(IRemove(_itemid, _dataindex, _action));
        });
    }

    private IEnumerator IRemove(int _itemid, int _dataindex, Action _action = null)
    {
        // Finds the chain node of the removed view, so that view must be in the chain.
        var _tempitemid = itemsLinkedList.Find(_scrollViewItems[_itemid]);

        List<int> _templist = new();
        // The predicate returns true on both paths, so it runs once. That pass collects the pool
        // positions of the removed view and of every view after it in the chain.
        yield return new WaitUntil(() =>
        {
            if (_tempitemid.Value.DataIndex == itemsLinkedList.Last.Value.DataIndex)
            {
                return true;
            }
            else
            {
                _templist.Add(_scrollViewItems.IndexOf(_tempitemid.Value));

                while (_tempitemid.Value != itemsLinkedList.Last.Value)
                {
                    _tempitemid = _tempitemid.Next;
                    var _temp = _scrollViewItems.IndexOf(_tempitemid.Value);
                    _templist.Add(_temp);
                }
                _templist.Add(_scrollViewItems.IndexOf(itemsLinkedList.Last.Value));
            }
            return true;
        });

        //移动Item对象
        for (int i = 0; i < _templist.Count; i++)
        {
            // Each collected child rises by one slot over 0.3 seconds, closing the gap left by the
            // removed entry.
            var _tempTrans = _scrollViewItems[_templist[i]].transform.GetChild(0);
            _tempTrans.DOLocalMoveY(_tempTrans.localPosition.y + (GetItemSize() + Spacing), 0.3f);
        }

        yield return new WaitForSeconds(0.3f);

        //移除数据对象
        itemDataList.RemoveAt(_dataindex);
        // The removed view's child had slid to the right, so its x is reset before the reload
        // rebinds the views; the next loop then zeroes every child's y while keeping its x.
        _scrollViewItems[_itemid].transform.GetChild(0).localPosition = new Vector3(0, 0);

        ReloadData();
        for (int i = 0; i < _scrollViewItems.Count; i++)
        {
            var _tempRec = _scrollViewItems[i].transform.GetChild(0).GetComponent<RectTransform>();
            _tempRec.anchoredPosition3D = new Vector3(_tempRec.anchoredPosition3D.x, 0, 0);
        }
        _action?.Invoke();
        EnableScrollViewDrag(true);
    }
    #endregion
}
