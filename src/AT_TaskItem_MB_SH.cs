using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flickers the item's sprite through random picks from the issue task's boxSpr, then runs the
/// caller's callback. The issue task and the item's own component are cached on the first Flicker
/// call only.
/// </summary>
public class AT_TaskItem_MB_SH : AT_TaskItem
{
    AT_IssueTask_MB_SH aT_IssueTask_MB_SH;
    AT_TaskItem_MB_SH aT_TaskItem_MB_SH;
    TweenCallback callback;
    Sequence tween;
    public void Flicker(AT_IssueTask_MB_SH issueTask,TweenCallback action)
    {
        if(aT_IssueTask_MB_SH == null)
        {
            aT_IssueTask_MB_SH = issueTask;
            aT_TaskItem_MB_SH = GetComponent<AT_TaskItem_MB_SH>();
        }
        callback = action;

        Invoke(nameof(PlaySpr),0);
    }

    private void PlaySpr()
    {
        // Reset first, so each call builds a fresh sequence: two 0.3 s steps per loop, looped five
        // times, swap the sprite five times over about three seconds before the callback runs.
        tween = null;
        if(tween == null)
        {
            tween = DOTween.Sequence();
            tween.Append(aT_TaskItem_MB_SH.ElementContent.SprteR.DOFade(1, 0.3f).OnComplete(()=> 
            {
                aT_TaskItem_MB_SH.ElementContent.SprteR.sprite = aT_IssueTask_MB_SH.boxSpr[Random.Range(0, aT_IssueTask_MB_SH.boxSpr.Count)];
            }));
            tween.Append(aT_TaskItem_MB_SH.ElementContent.SprteR.DOFade(1, 0.3f));
            tween.SetLoops(5);
            tween.OnComplete(callback);
        }
        tween.Play();
    }
}
