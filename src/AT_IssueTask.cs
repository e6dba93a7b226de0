using DG.Tweening;
using UnityEngine;

/// <summary>
/// A task a character gives. Tapping the character takes it (if the collect box has room) and
/// shows the request bubble; only then do the items count. Each item found updates the bubble's
/// count; the last one ends the task, and once the success pop-up closes the reward waits beside
/// the character until it is taken.
/// </summary>
public class AT_IssueTask : AT_TaskBase
{
    [Space(10)]
    [InspectorAddTileAndStyleAttribute("任务发布NPC", "")]
    public AT_TriggerElement triggerEle;
    [InspectorAddTileAndStyleAttribute("发布员对话", "")]
    public string triggerChatStr = "";
    [InspectorAddTileAndStyleAttribute("任务失败发布员对话(有就写)", "")]
    public string taskFailChatStr = "";
    [InspectorAddTileAndStyleAttribute("奖励界面发布员长对话", "")]
    public string rewardTankWord = "";
    [InspectorAddTileAndStyleAttribute("对话偏移类型", "")]
    public ChatOffset chatOffset = ChatOffset.mid;
    [InspectorAddTileAndStyleAttribute("找到物品时是否播放光效", "")]
    public bool isEleShowEffect = true;
    [InspectorAddTileAndStyleAttribute("对话是否显示数量", "")]
    public bool isShowCount = true;

    /// <summary>
    /// The request bubble over the character, from the trigger-chat pool.
    /// </summary>
    protected ATTriggerChatModel chatModel;
    /// <summary>
    /// Set while a bubble animates, so taps on the character do not stack bubbles.
    /// </summary>
    protected bool isChatAni;

    private ATTaskRewardModel rewardModel;

    /// <summary>
    /// Only the character is armed here; the items are armed when the task is taken.
    /// </summary>
    public override void InitTask()
    {
        finishElement.isInit = true;
        Debug.Log("初始化任务:" + achievementID);
        ChangeATElementState(true);
        isTaskEnd = false;
        isTaskGet = false;
        isTaskTrigger = false;
        isChatAni = false;
        nowCount = 0;
        setCount = ATelements.Count;

        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.InitTriggerState(finishElement, this);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
    }

    /// <summary>
    /// First tap: take the task and show the request; later taps show the request again.
    /// </summary>
    protected virtual void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// The collect box said no: the tap ends here, so the character can be tapped again.
    /// </summary>
    protected override void FailToCLick()
    {
        base.FailToCLick();
        isChatAni = false;
    }

    /// <summary>
    /// The count shown after the request, red, or nothing without isShowCount.
    /// </summary>
    protected virtual string GetChatStr()
    {
        if (isShowCount)
        {
            return HCUtils.AddRichColor(nowCount + "/" + setCount, "8C1111");
        }
        return string.Empty;
    }

    /// <summary>
    /// The request as it stands, for the souvenir window.
    /// </summary>
    public string GetTriggerChatStr()
    {
        if (isTaskTrigger && !isTaskEnd && chatModel != null)
        {
            return chatModel.GetChatStr();
        }
        return triggerChatStr;
    }

    /// <summary>
    /// An item found: it counts, the bubble's count follows, the item flies up, and the last one
    /// ends the task.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].isShowTipsEffect = false;
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        }

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    public override void TriggerTask()
    {
        base.TriggerTask();
        JudgeIsTriggerMax();
    }

    /// <summary>
    /// Done: the bubble goes and the character's icon turns to Q. The reward is shown beside the
    /// character once the success pop-up closes (AfterTellFinishShowRewardPanel).
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        Debug.Log("任务完成:" + achievementID);
        isTaskEnd = true;
        CloseATLightEffect();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        EndChat();
        triggerEle.TaskEnd(true, taskFailChatStr);
    }

    /// <summary>
    /// The reward waits in a panel beside the character; taking it collects the task.
    /// </summary>
    public virtual void AfterTellFinishShowRewardPanel()
    {
        if (isTaskGet)
        {
            return;
        }
        rewardModel = MonoSingleton<LevelSceneMananger>.Instance.ShowATaskRewardPanel(this, triggerEle.ChatPos.position, finishElement, triggerEle.isTopElement, () =>
        {
            rewardModel = null;
        }, ChatOffset.left);
    }

    public override void TaskGot()
    {
        if (isTaskGet)
        {
            return;
        }
        base.TaskGot();
        if (isTaskGet)
        {
            triggerEle.TaskFinish();
            JudgeIsTriggerMax();
        }
    }

    /// <summary>
    /// Timed out or failed: the bubble goes and the character says the fail line.
    /// </summary>
    public override void CloseTask()
    {
        base.CloseTask();
        EndChat();
        isChatAni = false;
        triggerEle.TaskEnd(false, taskFailChatStr);
        JudgeIsTriggerMax();
    }

    /// <summary>
    /// The level allows no more tasks now: the character says one of the "busy" lines.
    /// </summary>
    public virtual void LimitTriggerShowStr()
    {
        MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(MonoSingleton<LevelSceneMananger>.Instance.GetTriggerLimitStr(), triggerEle.ChatPos.position, triggerEle.isTopElement, null, null, triggerEle.strLimit, 0, chatOffset);
    }

    /// <summary>
    /// The task's texts from the level's localisation.
    /// </summary>
    public override void SeTAtInfo(WLocalLizationAsset.ATLanguageInfo.ATInfo info)
    {
        base.SeTAtInfo(info);
        triggerChatStr = info.triggerStr;
        rewardTankWord = info.triggerRewardWords;
        taskFailChatStr = info.triggerFailWords;
    }

    /// <summary>
    /// The request bubble fades and goes back to its pool.
    /// </summary>
    protected void EndChat()
    {
        if (chatModel == null || !chatModel.gameObject.activeSelf)
        {
            return;
        }
        ATTriggerChatModel model = chatModel;
        model.EndChat(() =>
        {
            model.InPool();
        });
    }

    /// <summary>
    /// One task more or less under way: the level's managers show or hide the T marks.
    /// </summary>
    private void JudgeIsTriggerMax()
    {
        ATBaseMananger mgr = FindObjectOfType<ATBaseMananger>();
        if (mgr != null)
        {
            mgr.JudgeIsTriggerMax();
        }
    }

    protected void Show(GameObject go)
    {
        HCUtils.Show(go);
    }

    protected void Hide(GameObject go)
    {
        HCUtils.Hide(go);
    }

    protected void Show(Component co)
    {
        HCUtils.Show(co);
    }

    protected void Hide(Component co)
    {
        HCUtils.Hide(co);
    }
}
