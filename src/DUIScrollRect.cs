/*
 * A ScrollRect that, on every drag, also tells the main camera's MobileTouchCamera that a scene
 * object is being dragged. Both camera components are fetched once in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DUIScrollRect : ScrollRect
{
    public Camera cam;

    public MobileTouchCamera mobileTouchCamera;
    public TouchInputController touchInputController;
    protected override void Awake()
    {
        cam = Camera.main;
        mobileTouchCamera = cam.GetComponent<MobileTouchCamera>();
        touchInputController = cam.GetComponent<TouchInputController>();
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (mobileTouchCamera)
        {
            mobileTouchCamera.OnDragSceneObject();
        }
    }
}
