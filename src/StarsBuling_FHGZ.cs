/*
 * Makes a sprite twinkle forever by fading it to 0.3 alpha over 1.5s and then back to full over
 * toLighttimer seconds, looping the sequence.
 */
using DG.Tweening;
using UnityEngine;

public class StarsBuling_FHGZ : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public float toLighttimer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Sequence mySequence = DOTween.Sequence();
        mySequence.Insert(0, spriteRenderer.DOFade(0.3f, 1.5f));
        // Inserted at 1.5s so that it starts as the first fade ends.
        mySequence.Insert(1.5f, spriteRenderer.DOFade(1f, toLighttimer));
        mySequence.SetLoops(-1).SetEase(Ease.Linear);
    }
}
