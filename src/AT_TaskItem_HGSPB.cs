/*
 * Serves AT_IssueTask_MZJZ_HGSPB and chat callers. PlayAnimation stores the controller and plays
 * the Animation component. Its AnimationEvent asks that controller for a splash unless the item
 * was clicked, and ShowChat exposes the protected chat.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_HGSPB : AT_TaskItem
{
    private AT_IssueTask_MZJZ_HGSPB cotrl_comp;
    public bool isClickHide;

    public void PlayAnimation(AT_IssueTask_MZJZ_HGSPB comp)
    {
        cotrl_comp = comp;
        transform.GetComponent<Animation>().Play();
    }

    public void AnimationEvent()
    {
        // A clicked item skips the splash, so PlayAnimation must have set cotrl_comp before this
        // event fires.
        if (isClickHide) return;
        cotrl_comp.PlayOnceSprite(true);
    }

    public void ShowChat()
    {
        OnClickChat();
    }

    protected override void OnClickChat()
    {
        base.OnClickChat();
    }
}
