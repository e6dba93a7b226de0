/*
 * On Z_Click, passes HCUtils.TimeTween the time, a callback that hides element's box and plays
 * playName, and one that shows the box again and plays stopName.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class ClickPlayAnim : MonoBehaviour
{
    public UnityArmatureComponent anim;

    public ChatElement element;

    public float time;

    public string playName;

    public string stopName;
    public void Z_Click()
    {
        HCUtils.TimeTween(time, () =>
        {
            element.ElementContent.SetBoxState(false);
            anim.animation.Play(playName,-1);
        }, () =>
        {
            element.ElementContent.SetBoxState(true);
            anim.animation.Play(stopName,-1);
        });
    }
}
