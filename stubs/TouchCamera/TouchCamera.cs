// Stand-in for the mobile touch-camera asset (global namespace in this project):
// TouchInputController raises the click events that StandIn input sends (StandIn.Tap), and
// MobileTouchCamera, beside it on the camera, zooms its orthographicSize with ScaleCameTo.
using System;
using UnityEngine;

/// <summary>Turns touches into input events; positions are screen positions in pixels.</summary>
public class TouchInputController : MonoBehaviour
{
    public delegate void InputClickDelegate(Vector3 clickScreenPosition, bool isDoubleClick, bool isLongTap);

    public event InputClickDelegate OnInputClick;

    /// <summary>A finger down and up on one point: a click.</summary>
    internal void SendTap(Vector3 screenPosition, bool isDoubleClick = false, bool isLongTap = false)
    {
        Engine.Guard(() => OnInputClick?.Invoke(screenPosition, isDoubleClick, isLongTap));
    }
}

/// <summary>Zooms the camera it sits on with ScaleCameTo, between CamZoomMin and CamZoomMax (orthographicSize).</summary>
[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(TouchInputController))]
public class MobileTouchCamera : MonoBehaviour
{
    /// <summary>How fast the camera catches up with a drag; there are no camera drags here, so it is only held.</summary>
    public float CamFollowFactor = 15;
    /// <summary>Mouse-wheel zoom speed; there is no mouse wheel here, so it is only held.</summary>
    public float mouseScrollFactor = 1;
    public float CamZoomMin = 4;
    public float CamZoomMax = 9.6f;

    [NonSerialized] Camera cam;
    [NonSerialized] float zoomFrom, zoomTo, zoomTime, zoomDuration = -1;

    Camera Cam => cam != null ? cam : cam = GetComponent<Camera>();
    float CamZoom
    {
        get => Cam.orthographicSize;
        set => Cam.orthographicSize = Mathf.Clamp(value, CamZoomMin, CamZoomMax);
    }

    /// <summary>A scene object (or a scroll view) takes the current drag; there are no camera drags here, so there is nothing to stop.</summary>
    public void OnDragSceneObject() { }

    /// <summary>Puts the camera at that position at once.</summary>
    public void MoveCamTo(Vector3 position)
    {
        transform.position = position;
    }

    /// <summary>Zooms to a point between CamZoomMin (0) and CamZoomMax (1) over the given seconds.</summary>
    public void ScaleCameTo(float zoom, float duration)
    {
        zoomTo = Mathf.Lerp(CamZoomMin, CamZoomMax, Mathf.Clamp01(zoom));
        if (duration <= 0) { zoomDuration = -1; CamZoom = zoomTo; return; }
        zoomFrom = CamZoom; zoomTime = 0; zoomDuration = duration;
    }

    void Update()
    {
        if (zoomDuration > 0)
        {
            zoomTime += Time.deltaTime;
            float t = Mathf.Clamp01(zoomTime / zoomDuration);
            CamZoom = Mathf.Lerp(zoomFrom, zoomTo, t);
            if (t >= 1) zoomDuration = -1;
        }
    }
}
