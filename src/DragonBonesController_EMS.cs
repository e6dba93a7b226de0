/*
 * Stops the armature animation at start and plays "newAnimation" once per button click, ignoring
 * clicks while it is playing.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class DragonBonesController_EMS : MonoBehaviour
{
    public UnityArmatureComponent dragon;
    public ElementContent button;

    void Start()
    {
        dragon.animation.Stop();
        button.AddL_ClickAction(() =>
        {
            if (dragon.animation.isPlaying) return;

            dragon.animation.Play("newAnimation", 1);
        });
    }
}
