using UnityEngine;

/// <summary>
/// One reusable view of a ScrollViewResue list. The list binds a data index to it and lays it out
/// by its edges, which are the RectTransform offsets from its anchors: Bottom/Top are offsetMin.y /
/// offsetMax.y, Left/Right are offsetMin.x / offsetMax.x. Setting an edge moves the view and keeps
/// its size.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class ScrollViewItemBase : MonoBehaviour
{
    /// <summary>
    /// The index in the list's data that this view shows; -1 before it is bound.
    /// </summary>
    public int DataIndex { get; set; } = -1;

    private RectTransform RectTrans => (RectTransform)transform;

    /// <summary>
    /// Called once when the list creates the view.
    /// </summary>
    public virtual void Init()
    {
        DataIndex = -1;
    }

    /// <summary>
    /// Shows the given entry; subclasses fill their fields from it.
    /// </summary>
    public virtual void UpdateSetDataToItem(IScrollViewItemDataBase data) { }

    public void SetAnchors(Vector2 _anchorMin, Vector2 _anchorMax)
    {
        RectTrans.anchorMin = _anchorMin;
        RectTrans.anchorMax = _anchorMax;
    }

    public float Top
    {
        get => RectTrans.offsetMax.y;
        set => MoveBy(new Vector2(0, value - RectTrans.offsetMax.y));
    }

    public float Bottom
    {
        get => RectTrans.offsetMin.y;
        set => MoveBy(new Vector2(0, value - RectTrans.offsetMin.y));
    }

    public float Left
    {
        get => RectTrans.offsetMin.x;
        set => MoveBy(new Vector2(value - RectTrans.offsetMin.x, 0));
    }

    public float Right
    {
        get => RectTrans.offsetMax.x;
        set => MoveBy(new Vector2(value - RectTrans.offsetMax.x, 0));
    }

    /// <summary>
    /// Stretches between the horizontal anchors with the given margins (as the inspector's Left / Right).
    /// </summary>
    public void SetOffsetHorizontal(float _left, float _right)
    {
        RectTrans.offsetMin = new Vector2(_left, RectTrans.offsetMin.y);
        RectTrans.offsetMax = new Vector2(-_right, RectTrans.offsetMax.y);
    }

    /// <summary>
    /// Stretches between the vertical anchors with the given margins (as the inspector's Top / Bottom).
    /// </summary>
    public void SetOffsetVertical(float _top, float _bottom)
    {
        RectTrans.offsetMax = new Vector2(RectTrans.offsetMax.x, -_top);
        RectTrans.offsetMin = new Vector2(RectTrans.offsetMin.x, _bottom);
    }

    //平移，尺寸不变
    private void MoveBy(Vector2 _delta)
    {
        RectTrans.anchoredPosition += _delta;
    }
}
