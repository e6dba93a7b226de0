/*
 * Runs a task in which element 0 can be collected only after a prop sequence succeeds. Elements 1
 * to Count-2 are ordinary finds, and clicking element 0 before success shows a hint. Each call to
 * ClickXRZ plays the xrz animation for 0.7 seconds and then calls ShowProp. On the third call one
 * of two props drops at random. One prop sets isClick and shows yaoshi so element 0 becomes
 * collectable; the other opens the fail window with TaskManualFail.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_HTMY_HYS : AT_IssueTask
{
    [Space(20)]
    public bool isClick;
    /// <summary>
    /// Counts finished xrz animations; only the third one triggers the prop roll.
    /// </summary>
    int clickCount;
    public ElementContent xrz;
    public GameObject[] objs;
    public GameObject yaoshi;
    public SkeletonAnimation skeletonAnimation;
    bool isPlayOne;

    public override void InitTask()
    {
        base.InitTask();

        setCount = 6;

        HCUtils.Hide(yaoshi);
    }

    protected override void InitATItem()
    {
        xrz.SetBoxState(true);
        // Element 0 goes through ClickBZP rather than ClickAchieveItem, so its collection is gated
        // on isClick.
        ATelements[0].ElementContent.SetL_ClickAction(() => ClickBZP());

        for (int i = 1; i < ATelements.Count; i++)
        {
            // The last element is left unconfigured, with not even its depth set.
            if (i == ATelements.Count - 1) return;

            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            ATelements[i].InitControlAndID<AT_IssueTask_HTMY_HYS>(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }
    }

    void ClickBZP()
    {
        if (isClick)
        {
            ClickAchieveItem(0);
        }
        else
        {
            ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = CFGMananger.Instance.GetDynamicText(1106).Item1;
            ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();
        }

    }

    public void ClickXRZ()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        skeletonAnimation.AnimationState.SetAnimation(1, "animation", false);
        HCUtils.TimeTween(0.7f, () =>
        {
            // The collider stays off while the animation plays at double speed, so repeat clicks
            // cannot stack animations. The second callback re-enables the collider, freezes the
            // animation with timeScale 0 and calls ShowProp.
            xrz.SetBoxState(false);
            skeletonAnimation.timeScale = 2;
        }, () =>
        {
            xrz.SetBoxState(true);
            skeletonAnimation.timeScale = 0;
            ShowProp();
        });
    }

    void ShowProp()
    {
        clickCount += 1;

        // Calls after the third do nothing, so the roll happens once.
        if (clickCount == 3)
        {
            ATelements[6].isShowTipsEffect = false;
            // Integer Random.Range excludes the maximum, so this gives 0 or 1 with equal chance.
            int tempIndex = UnityEngine.Random.Range(0, 2);
            HCUtils.Show(objs[tempIndex]);
            // The prop drops to local Y -2.42 in 0.5 s, then shrinks to zero with an InBack ease
            // before its outcome runs.
            objs[tempIndex].transform.DOLocalMoveY(-2.42f, 0.5f).OnComplete(() =>
            {
                objs[tempIndex].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    if (tempIndex == 1)
                    {
                        isClick = true;
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = CFGMananger.Instance.GetDynamicText(1107).Item1;
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();

                        HCUtils.Show(yaoshi);
                    }
                    else
                    {
                        // The fail window is handed TaskManualFail as its callback, and the hint
                        // bubble changes to the failure text.
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, CFGMananger.Instance.GetDynamicText(1108).Item1 , achievementID);
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = CFGMananger.Instance.GetDynamicText(1109).Item1;
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();
                    }

                });
            });
        }
    }
}
