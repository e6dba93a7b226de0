using UnityEngine;

/// <summary>
/// Shu Jie's task, the third guide's: the guide takes it for the player. The first time it is done
/// her return talk (guide 17) hands the reward over instead of the reward panel; taking the reward
/// frees the other characters again.
/// </summary>
public class AT_IssueTask_SJ_DH : AT_IssueTask
{
    /// <summary>
    /// A task already under way (taken by the guide before every task starts) is not restarted.
    /// </summary>
    public override void InitTask()
    {
        if (isTaskTrigger && !isTaskEnd)
        {
            return;
        }
        base.InitTask();
    }

    /// <summary>
    /// The guide takes the task for the player.
    /// </summary>
    public void ClickTriggerTask()
    {
        ClickTriggerEle();
    }

    /// <summary>
    /// The request bubble fades; tapping her shows it again.
    /// </summary>
    public void HideChat()
    {
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
    }

    public override void AfterTellFinishShowRewardPanel()
    {
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird_SJ_Succ)
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).StartGuideSuccSJ();
            return;
        }
        base.AfterTellFinishShowRewardPanel();
    }

    public override void TaskGot()
    {
        base.TaskGot();
        if (isTaskGet)
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).TaskGotSJ();
        }
    }
}
