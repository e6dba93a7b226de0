using DG.Tweening;

using UnityEngine;

/// <summary>
/// Single-item task. Tapping an achieve item disables its box and counts it. It then refreshes the
/// chat, moves the item up to trans_chanziPos, shows its effect if enabled, and completes the task
/// at the item's chat position.
/// </summary>
public class AT_Task_8Castle_SY : AT_IssueTask
{
    [Space(10)]
    [InspectorLabelChangeAttribute("铲子的位置点", true)]
    public Transform trans_chanziPos;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        this.AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false));
        chatModel.FlashChatStr(triggerChatStr, this.GetChatStr(), true);
        ATelements[clickItemIndex].TaskMoveUp(trans_chanziPos.position,true, null);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // Runs after the base completion, so ATShowEffectMgr is initialised once the task is
        // complete.
        MonoSingleton<ATShowEffectMgr>.Instance.Init();
    }

}
