/*
 * Adds two helpers to a trigger element: hiding the small mark on its avatar and showing the task
 * reward panel. ShowRewardPanel turns off the click box and keeps the panel model. When the panel
 * closes, the callback clears the chat, shrinks QMark to zero over 0.25 seconds, hides the task
 * icon only after that, and drops the model.
 */
using DG.Tweening;
using HC.Frame.Mgr;
using UnityEngine;

public class AT_TriggerElement_LS : AT_TriggerElement
{
    ATTaskRewardModel model2;

    #region 头像上小Mark
    public void HideMark()
    {
        HCUtils.Hide(TaskIconPos);
    }
    #endregion

    #region 任务奖励
    public void ShowRewardPanel(AT_TaskBase at)
    {
        ElementContent.SetBoxState(false);

        model2 = MonoSingleton<LevelSceneMananger>.Instance.ShowATaskRewardPanel(at, ChatPos.position, at.finishElement, isTopElement, CloseRewardPanelCallBack, chatOffset);
    }

    private void CloseRewardPanelCallBack()
    {
        //清空聊天
        Init_Chat(false, "");

        QMark.transform.DOScale(0, 0.25f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(TaskIconElement.gameObject);
        });

        model2 = null;
    }
    #endregion
}
