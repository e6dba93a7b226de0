/*
 * Loops the item between hidden and shown. Each phase waits a random whole number of seconds: 5 to
 * 9 before showing, 3 to 6 before hiding. It then tweens scale and position over 0.5 seconds and
 * starts the opposite phase when the move ends.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_TaskItem_MZWW_HGSPB : AT_TaskItem
{
    public List<Vector3> showPoss;
    public Vector3 hidePos;
    private Tween tween; 
    bool isStop;
    public override void Start()
    {
        base.Start();
        StartPlayAnim(true);
    }

    private void StartPlayAnim(bool isShow)
    {
        if (isStop) return;
        int max = isShow ? 10 : 7;
        int min = Random.Range(isShow ? 5 : 3, max);
        tween = HCUtils.TimeTween(min, null, ()=> {
            transform.DOScale(isShow ? 0.5f : 0f, 0.5f);
            // Showing picks a random entry of showPoss; hiding returns to hidePos.
            transform.DOLocalMove(isShow ? showPoss[Random.Range(0, showPoss.Count)] : hidePos, 0.5f).OnComplete(() => {
                StartPlayAnim(!isShow);
            });
        });
    }

    public void KillAnimation()
    {
        // isStop also stops a move already under way from scheduling another phase in its
        // OnComplete.
        isStop = true;
        tween.Kill();
    }
}
