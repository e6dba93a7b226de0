/*
 * Exposes the canvas size statically; it is only valid after Awake has cached this RectTransform.
 */
using UnityEngine;

public class HallCanvasSize : MonoBehaviour
{
    private static RectTransform _CanvasRectTransform;
    void Awake()
    {
        _CanvasRectTransform= GetComponent<RectTransform>();
    }

    public static Vector2 GetCavasSize()
    {
        return  _CanvasRectTransform.sizeDelta;
    }
}
