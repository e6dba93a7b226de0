/*
 * Ends a task for a scene element and plays its outcome. On success it shrinks EMark and grows
 * QMark with a scale tween, then waits for a click that shows a reward chat, resets the issuing
 * task and opens the game panel at nextSceneIndex. On failure it hides EMark, shows a failure chat
 * and shows WMark if set. A second class only holds six audio clips.
 */
using UnityEngine;
using DG.Tweening;

public class AT_TriggerElement_RCZB_TWG : AT_TriggerElement
{
    [Space(10)]
    public string endStr;
    public GameObject lastTC;
    public int nextSceneIndex;

    Sequence seq;
    public AT_IssueTask_RCZB_TWG aT_IssueTask_RCZB_TWG;

    public override void TaskEnd(bool isSuc, string failStr = "下次再来帮我把！")
    {
        // Clicks stay off while the outcome plays; success turns them back on only after the
        // tween.
        this.ElementContent.SetClickState(false);

        if (isSuc)
        {
            seq = DOTween.Sequence();
            // QMark starts at zero so it grows after EMark shrinks, each step taking 0.2 seconds.
            QMark.transform.localScale = Vector3.zero;
            HCUtils.Show(QMark.gameObject);
            seq.Append(EMark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack))
                .Append(QMark.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack))
                .OnComplete(() =>
                {
                    this.ElementContent.SetClickState(true);
                    this.ElementContent.SetL_ClickAction(() =>
                    {
                        // Turning clicks off in the handler keeps one click from starting the
                        // reward path twice.
                        this.ElementContent.SetClickState(false);
                        HCUtils.TimeTween(3.5f, () =>
                        {
                            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(aT_IssueTask_RCZB_TWG.rewardTankWord, ChatPos.position, isTopElement, () => isShowingChat = false, ChatPos, strLimit, 0, ChatOffset.mid);
                            aT_IssueTask_RCZB_TWG.InitTask();
                        }, () =>
                        {
                            MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
                            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(nextSceneIndex);

                            HCUtils.Hide(lastTC);
                        });
                    });
                });
        }
        else
        {
            SetMarkState(EMark, false, () =>
            {
                // A null or empty failStr falls back to dynamic text 622.
                if (string.IsNullOrEmpty(failStr))
                {
                    Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(622).Item1);
                }
                else
                    Init_Chat(true, failStr);
                if (WMark != null)
                    SetMarkState(WMark, true);
            });

            // Clearing left-click actions stops earlier handlers from firing after failure.
            ElementContent.RmL_AllAction();
        }
    }
}

public class AudioDataSource_TWG : AudioDataSource
{
    public AudioClip Audio_BianZhong1_TWG, Audio_BianZhong2_TWG, Audio_BianZhong3_TWG, Audio_BianZhong4_TWG, Audio_BianZhong5_TWG, Audio_BianZhong6_TWG;

}
