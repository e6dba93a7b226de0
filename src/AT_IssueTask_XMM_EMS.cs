/*
 * Implements an ordering task. After trigger, each element shows a hint and must be clicked in
 * index order, and a click on the trigger element then submits. _idx holds the next expected index
 * and decides which element shows the tip effect. A wrong click or an early submit fails the task
 * and resets element texts and colors. Submitting after all four correct clicks completes the
 * task, and submitting before any click only shows a hint chat.
 */
using DG.Tweening;

public class AT_IssueTask_XMM_EMS : AT_IssueTask
{
    /// <summary>
    /// Hint text for element i at index i. It is replaced by config texts 207–210 on trigger and
    /// read by InitATItem, so it needs an entry for each element.
    /// </summary>
    string[] chatStrs = new string[]
    {
        "小熊猫不会喝酒，白鹇会喝酒！",
        "白鹇不会喝酒，兔子会喝酒！",
        "兔子会喝酒！但是猴子偷走了酒！",
        "猴子会喝酒！但是大熊猫偷走了酒！"
    };
    /// <summary>
    /// Text each element returns to when ClearChatStr resets it. It is replaced by config texts
    /// 211–214.
    /// </summary>
    private string[] initStrs = new string[]
    {
        "我是小熊猫，也很可爱呢。",
        "我的名字叫白鹇",
        "年轻人要讲究武德。",
        "你见过像我这样强壮的小猴子吗？"
    };

    /// <summary>
    /// True while no submit hint is on screen. It stops hint chats from stacking until the pooled
    /// chat's callback resets it.
    /// </summary>
    private bool isHideChat = true;

    private int _idx = 0;
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            //检测是否触发成功
            bool isCanTrigger = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));

            if (isCanTrigger)
            {
                //触发成功

                //触发任务
                TriggerTask();

                // Loaded before InitATItem, which reads chatStrs.
                chatStrs = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(207, 210).Item1;
                initStrs = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(211, 214).Item1;

                //触发元素事件
                triggerEle.TriggerGame();

                // No chat is opened here, so the lock is released at once.
                isChatAni = false;

                InitATItem();
            }
            else
            {
                //触发失败
                FailToCLick();
            }
        }
        else
        {
            //触发过了
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
        }
    }
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            //放大图层
            ATelements[i].transform.SetLocalPositionZ(-4f);

            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickItem(temp); });
            (ATelements[i] as AT_TaskItem_EMS).SetColorType(1);
            ATelements[i].chatStr = chatStrs[i];
        }

        OpenFindEffect();

        var nm = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
        nm.chatStrDuringTime = 2f;
        nm.SetCutTextState(true);
        nm.ShowChat(triggerEle.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(215).Item1, (mod) => mod.InPool(), null, 1, ChatOffset.mid);

        // From here on, a click on the trigger element submits the answer.
        triggerEle.ElementContent.SetL_ClickAction(() => CheckResult());
    }
    private void ClickItem(int clickItemIndex)
    {
        AT_TaskItem_EMS ei = ATelements[clickItemIndex] as AT_TaskItem_EMS;

        // Example: after clicking 0 and 1, _idx is 2. Clicking 2 advances it to 3, clicking 1
        // again only repeats its chat, and clicking 0 or 3 fails the task.
        if (_idx == clickItemIndex)
        {
            _idx++;
            OpenFindEffect();
        }
        else if (_idx != clickItemIndex && _idx != clickItemIndex + 1)
        {
            CloseTask();
            ClearChatStr();
            TaskManualFail();
        }

        // The clicked element's chat is shown in every case, including after a failure.
        ei.ClickChat();
    }
    private void CheckResult()
    {
        // A value of 4 means all four elements were clicked in order.
        if (_idx == 4)
        {
            CompleteTask(UnityEngine.Vector3.zero);
            ClearChatStr();
        }
        else
        {
            if (_idx == 0)
            {
                if (!isHideChat) return;
                isHideChat = false;
                var nm = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
                nm.chatStrDuringTime = 2f;
                nm.SetCutTextState(true);
                nm.ShowChat(triggerEle.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(216).Item1, (mod) =>
                {
                    isHideChat = true;
                    mod.InPool();
                }, null, 1, ChatOffset.mid);
            }
            else
            {
                // Partial progress, or _idx -1 after CloseTask, counts as a failed submit.
                CloseTask();
                ClearChatStr();
                TaskManualFail();
            }
        }
    }

    private void ClearChatStr()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            var ei = ATelements[i] as AT_TaskItem_EMS;
            ei.SetColorType(0);
            ei.Init_Chat(true, initStrs[i]);
        }
    }

    private void OpenFindEffect()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].isShowTipsEffect = i == _idx;
        }
        LevelSceneMananger.Instance.OpenFindEffect(achievementID);
    }
    public override void CloseTask()
    {
        base.CloseTask();
        // -1 matches no element, so OpenFindEffect clears every tip effect.
        _idx = -1;
        OpenFindEffect();
    }
}
