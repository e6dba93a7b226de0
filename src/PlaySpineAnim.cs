/*
 * Plays a timed Spine animation on click. Z_ClickSpine gives HCUtils.TimeTween playTime and two
 * callbacks: one disables the element's box and sets playName, and the other re-enables the box
 * and sets endName.
 */
using UnityEngine;
using Spine.Unity;
public class PlaySpineAnim : MonoBehaviour
{
    private ElementContent chatElement;
    public SkeletonAnimation skeletonAnimation;
    public float playTime;
    public string playName;
    public string endName;
    private void Start()
    {
        chatElement = GetComponent<ElementContent>();
    }

    public void Z_ClickSpine()
    {
        HCUtils.TimeTween(playTime, () => 
        {
            chatElement.SetBoxState(false);
            skeletonAnimation.AnimationName = playName;
        }, () =>
        {
            chatElement.SetBoxState(true);
            skeletonAnimation.AnimationName = endName;
        });
    }
}
