/*
 * Turns the click box of click_content on through ShowContent and off through HideContent.
 */
using UnityEngine;
using Spine.Unity;

using DG.Tweening;

public class Trian_AnimationCtrol_LS : MonoBehaviour
{
    public ElementContent click_content;
    public void ShowContent()
    {
        click_content.SetBoxState(true);
    }
    public void HideContent()
    {
        click_content.SetBoxState(false);
    }
}
