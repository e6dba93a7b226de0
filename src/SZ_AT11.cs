/*
 * Plays a mouse-and-cats scene: clicking the mouse swaps it for its dead version, raises and fades
 * the ghost sprite, then moves both hidden cats into view at their target points.
 */
using DG.Tweening;
using UnityEngine;

public class SZ_AT11 : AT_IssueTask
{
    public ElementContent _clickContent;
    public GameObject _mouseLive;
    public GameObject _mouseDie;
    public SpriteRenderer _gost;
    public AT_TaskItem _cat1;
    public AT_TaskItem _cat2;
    public Transform _cat1Move;
    public Transform _cat2Move;
    public override void Awake()
    {
        base.Awake();

        _mouseLive.SetActive(true);
        _mouseDie.SetActive(false);
        _clickContent.AddL_ClickAction(ClickMouse);
        _cat1.gameObject.SetActive(false);
        _cat2.gameObject.SetActive(false);


    }

    private void ClickMouse()
    {
        _cat1.gameObject.SetActive(true);
        _cat2.gameObject.SetActive(true);



        _mouseLive.SetActive(false);
        _mouseDie.SetActive(true);
        // The ghost rises to local y 0.7 over 0.6 s while fading out at the same time; the cats
        // start moving only when the rise ends, taking 0.6 s and 0.8 s.
        _gost.transform.DOLocalMoveY(0.7f, 0.6f).OnStart(() =>
        {
            _gost.DOFade(0, 0.6f);

        }).OnComplete(() =>
        {

            _cat1.transform.DOMove(_cat1Move.position, 0.6f);
            _cat2.transform.DOMove(_cat2Move.position, 0.8f);
        });


    }


}
