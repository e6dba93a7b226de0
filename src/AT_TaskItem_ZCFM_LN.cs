/*
 * Item holding an index, a weight and a parent transform. ThisSelectState shows or hides the kuang
 * object, and BtnState sets whether ima receives UI raycasts, and so clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_TaskItem_ZCFM_LN : MonoBehaviour
{
    public int index;
    public float weight;
    public Transform parent;
    public Image ima;
    public GameObject kuang;

    public void ThisSelectState(bool state)
    {
        kuang.SetActive(state);
    }

    public void BtnState(bool state)
    {
        ima.raycastTarget = state;
    }
}
