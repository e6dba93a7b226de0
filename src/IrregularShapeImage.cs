/*
 * An Image whose raycast hit test accepts a point only inside the PolygonCollider2D on the same
 * object, so clicks outside the polygon miss the image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class IrregularShapeImage : Image {

    private PolygonCollider2D polygon;
    private PolygonCollider2D Polygon
    {
        get
        {
            if(polygon == null)
            {
                polygon = GetComponent<PolygonCollider2D>();
            }
            return polygon;
        }
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector3 mouseLocalPos;
        // The screen point is projected onto the rectangle's plane in world space, which is the
        // space Collider2D.OverlapPoint expects.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPoint, eventCamera, out mouseLocalPos);
        return Polygon.OverlapPoint(mouseLocalPos);
    }

}
