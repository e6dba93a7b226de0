/*
 * Runs a one-choice task in which only element 4 is correct and completes the task. Any other
 * element opens the fail window wired to TaskManualFail.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MZLT_HYS : AT_IssueTask
{
    public override void InitTask()
    {
        base.InitTask();
        // A single correct pick completes the task.
        setCount = 1;
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (clickItemIndex == 4)
        {
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            ATelements[clickItemIndex].TaskMoveUp();
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }
            AddTaskInfo();
            LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            CompleteTask(Vector3.zero);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => TaskManualFail(), 1112, achievementID);
        }

        // Every collider is turned off after any click, so the player gets exactly one choice.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
