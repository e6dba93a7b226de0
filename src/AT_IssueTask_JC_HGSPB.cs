/*
 * Runs a timed show-and-click sequence over six elements. InitATItem shuffles their indexes and,
 * three seconds later, starts ShowChat. Each step swaps one element to its sprites2 image, shows
 * its chat and plays a sound for three seconds, then moves on to the next shuffled index. ShowChat
 * and ClickAchieveItem share currentIdx, whichOne, isOver and the pending tween. A click kills
 * that tween, which stops the sequence. Once idx passes the sixth entry, the array access throws
 * and the catch fails the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_JC_HGSPB : AT_IssueTask
{
    public AT_IssueTask_LS_HGSPB ls_comp;
    //动画
    public List<Sprite> sprites1;
    public List<Sprite> sprites2;
    //显示chat
    public List<Transform> chats;
    private int currentIdx;
    /// <summary>
    /// Shuffled in place by InitATItem; forgIdxs[idx] picks the element and also its matching
    /// sprites1, sprites2 and chats entries.
    /// </summary>
    private int[] forgIdxs = new int[]{0,1,2,3,4,5};
    private bool isClick;
    private bool isOver;
    /// <summary>
    /// Counts ShowChat calls. A click can only succeed while it equals 4, that is, while the fourth
    /// shown element (currentIdx 3) is up.
    /// </summary>
    private int whichOne;
    Tween tween;

    protected override void InitATItem()
    {
        //对基础类当中的任务目标物体进行出事画
        base.InitATItem();

        RandomArrayOrder(forgIdxs);
        HCUtils.TimeTween(3f, null, ()=> {
            ShowChat(0);
        });
    }

    private void ShowChat(int idx)
    {
        if (isOver) return;
        try
        {
            currentIdx = idx;
            whichOne++;
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_QingWaJiao_HGSPB");
            SpriteRenderer spriteR_comp = ATelements[forgIdxs[idx]].ElementContent.GetComponent<SpriteRenderer>();
            spriteR_comp.sprite = sprites2[forgIdxs[idx]];
            HCUtils.Show(chats[forgIdxs[idx]]);
            // After 3 seconds this restores the sprites1 image, hides the chat and recurses with
            // idx + 1. The tween is kept so that a click can kill it.
            tween = HCUtils.TimeTween(3f, null, ()=> {
                spriteR_comp.sprite = sprites1[forgIdxs[idx]];
                HCUtils.Hide(chats[forgIdxs[idx]]);
                ShowChat(idx + 1);
            });
        }
        catch
        {
            isOver = true;
            TaskManualFail();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver) return;
        isClick = true;
        // Killing the tween stops the sequence, so no further element appears after any click.
        tween.Kill(false);
        HCUtils.Hide(chats[forgIdxs[currentIdx]]);

        // Success needs both the right element and the fourth step. For example, with shuffled
        // order {2,5,0,3,…}, only a click on element 3 while it is showing passes.
        if (clickItemIndex == forgIdxs[currentIdx] && whichOne == 4)
        {
            base.ClickAchieveItem(clickItemIndex);
            isOver = true;
            if (currentIdx >= 3)
            {
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            // Any other click ends the game and fails the task once the fail window's callback
            // runs.
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {
                TaskManualFail();
            }, 908, achievementID);
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle. It walks i from the last index down to 1 and swaps a[i] with a random
    /// j in [0, i], so every permutation can occur.
    /// </summary>
    private void RandomArrayOrder<T>(T[] a)
    {
        System.Random r = new System.Random();
        for (int i = a.Length - 1; i > 0; i--)
        {
            int j = r.Next(0, i + 1);
            T temp = a[i];
            a[i] = a[j];
            a[j] = temp;
        }
    }

}
