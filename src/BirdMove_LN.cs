/*
 * Flies a UI bird along a looping path and tells the shooting panel, every frame, whether the
 * crosshair is within one world unit of it. Move resets the bird and starts the endless path
 * tween. Stop swaps to the hit sprite, drops and fades the bird, and sets isOver so that Update
 * stops reporting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class BirdMove_LN : MonoBehaviour
{
    public TC_Game3_JCB_LN tC_Game3_JCB_LN;
    public Transform[] paths;
    public Transform crosshair;  //准心的位置
    public Vector3 dirction;

    public int index;
    public Image bird;
    public Sprite birdHit;
    public Sprite birdstart;
    private Tween tween;
    private bool isOver;  //是否死亡

    //这个鸟飞的动画方法 首先确定它飞的路径 再用Dotween 飞向路径 循环飞行
    public void Move()
    {
        isOver = false;
        transform.localPosition = paths[0].localPosition;
        bird.sprite = birdstart;
        bird.DOFade(1, 0f);
        HCUtils.Show(gameObject);
        // The waypoints are copied as world positions because DOPath moves transform.position. The
        // bird was already placed on paths[0], so it starts at the first waypoint.
        Vector3[] paths1 = new Vector3[paths.Length];
        for (int i = 0; i < paths1.Length; i++)
        {
            int temp = i;
            paths1[temp] = paths[temp].position;
        }
        // Each pass takes 10 seconds at constant speed, and SetLookAt turns the bird toward the
        // path ahead.
        tween = transform.DOPath(paths1, 10, PathType.Linear).SetEase(Ease.Linear).SetLookAt(0, dirction);
        // The int overload of Random.Range excludes the upper bound, so the delay is 1, 2 or 3
        // seconds.
        tween.SetDelay(Random.Range(1, 4));
        // A value of -1 loops forever, so the tween lives until Pause or Stop kills it.
        tween.SetLoops(-1);
    }
    public void Pause()
    {
        tween.Kill();
    }
    /// <summary>
    /// 中枪死亡动画方法
    /// </summary>
    public void Stop()
    {
        //死亡
        isOver = true;
        bird.sprite = birdHit;
        tween.Kill();
        transform.DOLocalMoveY(-250, 0.7f).OnComplete(() =>
        {
            HCUtils.Hide(gameObject);
        });
        bird.DOFade(0, 0.7f).OnComplete(() =>
        {
            HCUtils.Hide(gameObject);
        });
    }
    private void Update()
    {
        if (isOver)
        {
            return;
        }
        // Several birds report each frame, and SetTargetObj keeps whichever in-range bird called
        // last.
        if (Vector3.Distance(crosshair.position, transform.position) < 1)
        {
            tC_Game3_JCB_LN.SetTargetObj(this);
            tC_Game3_JCB_LN.SetCrosshair(index, true);
        }
        else
        {
            tC_Game3_JCB_LN.SetTargetObjIsNull();
            tC_Game3_JCB_LN.SetCrosshair(index, false);
        }

    }
    private void OnDestroy()
    {
        tC_Game3_JCB_LN.SetTargetObjIsNull();
        tC_Game3_JCB_LN.SetCrosshair(index, false);
    }
}
