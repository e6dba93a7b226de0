/*
 * Stops the armature's animation on Start; PlayContoller gives HCUtils.TimeTween the time, a
 * callback hiding the box and playing, and one showing it and stopping.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class PlayDragonBones : MonoBehaviour
{
    public UnityArmatureComponent obj;
    private ElementContent element;
    public float time;
    void Start()
    {
        element = GetComponent<ElementContent>();
        obj.animation.Stop();
    }
    public void PlayContoller()
    {
        HCUtils.TimeTween(time,()=> 
        {
            element.SetBoxState(false);
            obj.animation.Play();
        },()=> 
        {
            element.SetBoxState(true);
            obj.animation.Stop();
        });
    }
}
