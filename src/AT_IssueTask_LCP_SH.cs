/*
 * Runs a two-stage record-player puzzle. Clicking element 0 reveals the player object, enables
 * triggerBox and starts an endless loop that swaps the hint sprite at random. Clicking triggerBox
 * stops that loop, shows the first hint and pops in the other elements one by one. Each hint names
 * the element to click next, in music order. A correct click shrinks that element away and
 * advances the hint, and the last correct click restores the start sprite and completes the task.
 * A wrong click opens the fail window and disables every box.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_LCP_SH : AT_IssueTask
{
    public SpriteRenderer sprRenderer;
    public ElementContent triggerBox;
    public Sprite[] musicSPr;
    public GameObject CJ;//唱片机

    private Sprite startSpr;

    /// <summary>
    /// Required element indices in click order. Each value also picks a hint sprite, so musicSPr
    /// needs at least six entries and ATelements at least six elements.
    /// </summary>
    private int[] music = { 2, 3, 1, 4, 5 };
    private int musicIndex = 0;

    private Sequence tween;
    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Hide(CJ);
        // Saved so the original sprite can be restored once the whole sequence is done.
        startSpr = sprRenderer.sprite;
        triggerBox.SetL_ClickAction(ClickTriigerBox);
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        #region 视频打点
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        #endregion
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        if (clickItemIndex == 0)
        {
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }
            HCUtils.Show(CJ);
            triggerBox.SetBoxState(true);
            ChangeColor();

            chatModel.ShowChat(
            triggerEle.ChatPos.position,
            "咦，难道还要调一下音吗？",
            GetChatStr(), () =>
            {
                isChatAni = false;
            }, true, chatOffset);

        }
        else
        {
            if (Dudje(clickItemIndex))
            {
                ATelements[clickItemIndex].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
            }
            else
            {
                LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    TaskManualFail();
                }, "", achievementID);
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].ElementContent.SetBoxState(false);
                }
            }
        }

    }

    private void ChangeColor()
    {
        tween = null;
        if (tween == null)
        {
            tween = DOTween.Sequence();
            tween.Append(sprRenderer.DOFade(1, 0.3f).OnComplete(delegate { sprRenderer.sprite = musicSPr[music[UnityEngine.Random.Range(0, music.Length)]]; }));
            tween.Append(sprRenderer.DOFade(1, 0.3f));
            tween.SetLoops(-1);
        }
        tween.Play();
    }

    private void ClickTriigerBox()
    {
        triggerBox.SetBoxState(false);
        tween.Kill();
        sprRenderer.sprite = musicSPr[music[musicIndex]];
        StartCoroutine(MusicShow());
    }

    private System.Collections.IEnumerator MusicShow()
    {
        for (int i = 1; i < ATelements.Count; i++)
        {
            // Copied per iteration because the completion callback runs after the loop has moved
            // on, and a for-loop variable is shared across iterations.
            int temp = i;
            ATelements[i].transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                ATelements[temp].transform.DOLocalMoveY(ATelements[temp].transform.localPosition.y + 0.1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            });
            yield return new WaitForSeconds(0.5f);
        }

    }

    private bool Dudje(int index)
    {
        // For example, the first hint is music[0] = 2, so only element 2 passes; musicIndex then
        // becomes 1 and the hint switches to musicSPr[3].
        if (index == music[musicIndex])
        {
            musicIndex++;
            if (musicIndex < music.Length)
            {
                sprRenderer.sprite = musicSPr[music[musicIndex]];
            }
            else
            {
                sprRenderer.sprite = startSpr;
                CompleteTask(Vector3.zero);
            }
            return true;
        }
        else
        {
            return false;
        }
    }
}
