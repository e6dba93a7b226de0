/*
 * Needs a child named xuehua with a ParticleSystem and a SpriteRenderer on this object. A click
 * turns the box off, fades the sprite to transparent over 0.3 seconds and plays the particles.
 */
using DG.Tweening;
using UnityEngine;

public class ClickXue : MonoBehaviour
{
    private ElementContent elementContent;
    private ParticleSystem par;
    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        elementContent = GetComponent<ElementContent>();
        par = transform.Find("xuehua").GetComponent<ParticleSystem>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        elementContent.AddL_ClickAction(() =>
        {
            elementContent.SetBoxState(false);
            spriteRenderer.DOFade(0, 0.3f);
            par.Play();
        });
    }
}
