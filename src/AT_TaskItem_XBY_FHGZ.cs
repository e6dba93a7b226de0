/*
 * Task item that exposes its click chat as a public OpenAction.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_TaskItem_XBY_FHGZ : AT_TaskItem
{
    public void OpenAction()
    {
        OnClickChat();
    }
}
