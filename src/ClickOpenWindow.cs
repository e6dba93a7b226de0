/*
 * On a left click of its ElementContent, sets the box state to false and hides the second child if
 * that child is active.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

/// <summary>
/// ClickOpenWindow
/// </summary>
public class ClickOpenWindow : MonoBehaviour
{
    private GameObject window;
    ElementContent elementContent;
    void Start()
    {
        // The window is child index 1, so the object needs at least two children or GetChild
        // throws.
        window = transform.GetChild(1).gameObject;
        elementContent = GetComponent<ElementContent>();
        elementContent.AddL_ClickAction(() =>
        {
            ClickToOpenWindow();
        });
    }
    void ClickToOpenWindow()
    {
        elementContent.SetBoxState(false);
        if (window.activeSelf) window.Hide();
    }
}
