/*
 * Component on a diggable mound. It forwards taps on its child named "顶" to the callback set by
 * the task, and HideDong hides that child once the mound is dug.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_Task_11_TuDui_SY : MonoBehaviour
{
    private ElementContent element;
    private GameObject ding;

    System.Action<AT_Task_11_TuDui_SY> clickCallBack;
    public void SetClickCallBack(System.Action<AT_Task_11_TuDui_SY> _clickCallBack)
    {
        this.clickCallBack = _clickCallBack;
    }

    private void Awake()
    {
        // The child is looked up by name, so the prefab must contain a child called "顶".
        element = transform.Find("顶").GetComponent<ElementContent>();
        ding = transform.Find("顶").gameObject;
        element.AddL_ClickAction(Click);
    }

    void Click()
    {
        // If no callback has been set yet, a tap does nothing.
        this.clickCallBack?.Invoke(this);
    }

    public void HideDong()
    {
        HCUtils.Hide(ding);
    }
}
