/*
 * Shows or hides the assigned next_btn transform through HCUtils when asked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game1_Pointer_ZX_LS : MonoBehaviour
{
    public Transform next_btn;

    public void ShowButton()
    {
        HCUtils.Show(next_btn);
    }

    public void HideButton()
    {
        HCUtils.Hide(next_btn);
    }
}
