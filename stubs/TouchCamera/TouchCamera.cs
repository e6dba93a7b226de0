// Stand-in for the mobile touch-camera asset (global namespace in this project):
// TouchInputController raises the finger, click, drag and pinch events that StandIn input sends
// (StandIn.Tap), and MobileTouchCamera, beside it on the camera, pans the camera with drags and
// zooms its orthographicSize with pinches and ScaleCameTo.
using System;
using UnityEngine;

/// <summary>Turns touches into input events; positions are screen positions in pixels.</summary>
public class TouchInputController : MonoBehaviour
{
    public delegate void InputClickDelegate(Vector3 clickScreenPosition, bool isDoubleClick, bool isLongTap);
    public delegate void InputDragStartDelegate(Vector3 dragStartScreenPosition, bool isLongTap);
    public delegate void DragUpdateDelegate(Vector3 dragStartScreenPosition, Vector3 dragCurrentScreenPosition, Vector3 correctionOffset);
    public delegate void DragStopDelegate(Vector3 dragStopScreenPosition, Vector3 dragFinalMomentum);
    public delegate void PinchStartDelegate(Vector3 pinchCenter, float pinchDistance);
    public delegate void PinchUpdateDelegate(Vector3 pinchCenter, float pinchDistance, float pinchStartDistance);
    public delegate void InputPositionDelegate(Vector3 screenPosition);

    public event InputPositionDelegate OnFingerDown;
    public event Action OnFingerUp;
    public event InputClickDelegate OnInputClick;
    public event InputDragStartDelegate OnDragStart;
    public event DragUpdateDelegate OnDragUpdate;
    public event DragStopDelegate OnDragStop;
    public event PinchStartDelegate OnPinchStart;
    public event PinchUpdateDelegate OnPinchUpdate;
    public event Action OnPinchStop;

    /// <summary>A finger down and up on one point: finger down, click, finger up.</summary>
    internal void SendTap(Vector3 screenPosition, bool isDoubleClick = false, bool isLongTap = false)
    {
        Engine.Guard(() => OnFingerDown?.Invoke(screenPosition));
        Engine.Guard(() => OnInputClick?.Invoke(screenPosition, isDoubleClick, isLongTap));
        Engine.Guard(() => OnFingerUp?.Invoke());
    }

    /// <summary>One finger from one point to another in the given number of update steps.</summary>
    internal void SendDrag(Vector3 from, Vector3 to, int steps = 1)
    {
        Engine.Guard(() => OnFingerDown?.Invoke(from));
        Engine.Guard(() => OnDragStart?.Invoke(from, false));
        for (int i = 1; i <= Math.Max(1, steps); i++)
        {
            Vector3 p = Vector3.Lerp(from, to, (float)i / Math.Max(1, steps));
            Engine.Guard(() => OnDragUpdate?.Invoke(from, p, Vector3.zero));
        }
        Engine.Guard(() => OnDragStop?.Invoke(to, Vector3.zero));
        Engine.Guard(() => OnFingerUp?.Invoke());
    }

    /// <summary>Two fingers around a centre, their distance going from one value to another in the given number of steps.</summary>
    internal void SendPinch(Vector3 center, float startDistance, float endDistance, int steps = 1)
    {
        Engine.Guard(() => OnPinchStart?.Invoke(center, startDistance));
        for (int i = 1; i <= Math.Max(1, steps); i++)
        {
            float d = startDistance + (endDistance - startDistance) * i / Math.Max(1, steps);
            Engine.Guard(() => OnPinchUpdate?.Invoke(center, d, startDistance));
        }
        Engine.Guard(() => OnPinchStop?.Invoke());
    }
}

/// <summary>Pans the camera it sits on with drags (following at CamFollowFactor) and zooms it with pinches
/// and ScaleCameTo, between CamZoomMin and CamZoomMax (orthographicSize).</summary>
[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(TouchInputController))]
public class MobileTouchCamera : MonoBehaviour
{
    /// <summary>How fast the camera catches up with a drag; 0 keeps it still.</summary>
    public float CamFollowFactor = 15;
    /// <summary>Mouse-wheel zoom speed; there is no mouse wheel here, so it is only held.</summary>
    public float mouseScrollFactor = 1;
    public float CamZoomMin = 4;
    public float CamZoomMax = 9.6f;

    [NonSerialized] Camera cam;
    [NonSerialized] TouchInputController input;
    [NonSerialized] bool following, draggingSceneObject;
    [NonSerialized] Vector3 target, lastSet, dragStartCamPos;
    [NonSerialized] float pinchStartZoom, zoomFrom, zoomTo, zoomTime, zoomDuration = -1;

    Camera Cam => cam != null ? cam : cam = GetComponent<Camera>();
    public float CamZoom
    {
        get => Cam.orthographicSize;
        set => Cam.orthographicSize = Mathf.Clamp(value, CamZoomMin, CamZoomMax);
    }
    public bool IsDragging { get; private set; }

    void Awake()
    {
        input = GetComponent<TouchInputController>();
        if (input == null) return;
        input.OnDragStart += DragStart;
        input.OnDragUpdate += DragUpdate;
        input.OnDragStop += DragStop;
        input.OnPinchStart += PinchStart;
        input.OnPinchUpdate += PinchUpdate;
    }

    void OnDestroy()
    {
        if (input == null) return;
        input.OnDragStart -= DragStart;
        input.OnDragUpdate -= DragUpdate;
        input.OnDragStop -= DragStop;
        input.OnPinchStart -= PinchStart;
        input.OnPinchUpdate -= PinchUpdate;
    }

    /// <summary>A scene object (or a scroll view) takes the current drag: the camera does not pan with it.</summary>
    public void OnDragSceneObject() { draggingSceneObject = true; following = false; }

    /// <summary>Puts the camera at that position at once.</summary>
    public void MoveCamTo(Vector3 position)
    {
        following = false;
        transform.position = position;
    }

    /// <summary>Zooms to a point between CamZoomMin (0) and CamZoomMax (1) over the given seconds.</summary>
    public void ScaleCameTo(float zoom, float duration)
    {
        zoomTo = Mathf.Lerp(CamZoomMin, CamZoomMax, Mathf.Clamp01(zoom));
        if (duration <= 0) { zoomDuration = -1; CamZoom = zoomTo; return; }
        zoomFrom = CamZoom; zoomTime = 0; zoomDuration = duration;
    }

    void DragStart(Vector3 pos, bool isLongTap) { IsDragging = true; dragStartCamPos = transform.position; }

    void DragUpdate(Vector3 start, Vector3 current, Vector3 correction)
    {
        if (draggingSceneObject) return;
        Vector3 moved = Cam.ScreenToWorldPoint(current) - Cam.ScreenToWorldPoint(start);
        target = new Vector3(dragStartCamPos.x - moved.x, dragStartCamPos.y - moved.y, dragStartCamPos.z);
        if (!following) lastSet = transform.position;
        following = true;
    }

    void DragStop(Vector3 pos, Vector3 momentum) { IsDragging = false; draggingSceneObject = false; }

    void PinchStart(Vector3 center, float distance) { pinchStartZoom = CamZoom; zoomDuration = -1; }

    void PinchUpdate(Vector3 center, float distance, float startDistance)
    {
        if (distance > 0) CamZoom = pinchStartZoom * startDistance / distance;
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
        if (!following) return;
        // Something else moved the camera meanwhile: it wins.
        if ((transform.position - lastSet).sqrMagnitude > 1e-8f) { following = false; return; }
        Vector3 p = Vector3.Lerp(transform.position, target, Mathf.Clamp01(CamFollowFactor * Time.deltaTime));
        if ((p - target).sqrMagnitude < 1e-6f) { p = target; following = false; }
        transform.position = lastSet = p;
    }
}
