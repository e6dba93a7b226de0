using UnityEngine;

/// <summary>
/// On the scene camera: turns a tap of the touch input into a click on the topmost
/// ElementContent under it. Once newGuideStartLimited is set, taps are left to the guide UI while
/// a new-player guide step is showing.
/// </summary>
[RequireComponent(typeof(TouchInputController))]
public class TouchElementContentController : MonoBehaviour
{
    public bool newGuideStartLimited;

    private Camera _camera;
    private TouchInputController _input;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
        _input = GetComponent<TouchInputController>();
        _input.OnInputClick += OnInputClick;
    }

    private void OnDestroy()
    {
        if (_input != null)
        {
            _input.OnInputClick -= OnInputClick;
        }
    }

    private void OnInputClick(Vector3 screenPosition, bool isDoubleClick, bool isLongTap)
    {
        if (newGuideStartLimited && NewGuideMgr.instance != null && NewGuideMgr.instance.guideUi != null && NewGuideMgr.instance.guideUi.main.activeInHierarchy)
        {
            return;
        }
        ElementContent top = null;
        foreach (Collider2D hit in Physics2D.OverlapPointAll(_camera.ScreenToWorldPoint(screenPosition)))
        {
            ElementContent element = hit.GetComponent<ElementContent>();
            if (element != null && element.enabled && (top == null || element.LayerValue > top.LayerValue
                || (element.LayerValue == top.LayerValue && element.transform.position.z < top.transform.position.z)))
            {
                top = element;
            }
        }
        if (top != null)
        {
            top.Click(isDoubleClick);
        }
    }
}
