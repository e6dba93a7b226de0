/*
 * Runs a chance-based pick. Clicking an item rolls against winProbability and shows a pooled chat
 * with a success text (1400) or a failure text (1401). On success, the picked item moves up and
 * the king moves down into place, then the task completes. On failure, the task is failed and the
 * picked item becomes clickable again with a hint chat (1402).
 */
using UnityEngine;

public class AT_Task2_WWZHB_TW : AT_IssueTask
{
    public AT_TaskItem atTask_king;
    public Transform kingPos;
    [Range(0f,1f)] public float winProbability = 0.5f;
    public AT_Task6_OXJYD_TW paixu;

    /// <summary>
    /// Index of the item most recently clicked. It is used by both chat callbacks.
    /// </summary>
    int clickIndex = -1;

    /// <summary>
    /// Set when a roll succeeds. Nothing here resets it, so once it is true every later click also
    /// takes the success path.
    /// </summary>
    bool isSUc = false;

    public override void TaskGot()
    {
        base.TaskGot();
        paixu.ShowAT(2);
    }

    public override void InitTask()
    {
        base.InitTask();
        // The king starts in the moved-up state, and the success path brings it down to kingPos.
        atTask_king.TaskMoveUp(Vector3.zero);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Random.value is in [0,1], so a winProbability of 1 always wins. At the default of 0.5,
        // about half the rolls succeed.
        if(Random.value <= winProbability)
        {
            isSUc = true;
        }
        clickIndex = clickItemIndex;
        // Clears every item's chat bubble and disables the clicked item's box until the result is
        // shown.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(false, "");
        }
        ATelements[clickIndex].ElementContent.SetBoxState(false);
        NormalChatModel normalChatModel;
        normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);

        // The result chat is cut at eight characters per line and stays for 1.5 seconds.
        normalChatModel.isAutoCutText = true;
        normalChatModel.oneLineMaxStrCount = 8;
        normalChatModel.chatStrDuringTime = 1.5f;
        if (isSUc)
        {
            normalChatModel.ShowChat(ATelements[clickIndex].transform.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1400).Item1, SucChatCallBack, null, 0, ATelements[clickIndex].chatOffset);
        }
        else
        {
            normalChatModel.ShowChat(ATelements[clickIndex].transform.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1401).Item1, FailChatCallBack, null, 2, ATelements[clickIndex].chatOffset);
        }
    }

    private void SucChatCallBack(NormalChatModel model)
    {
        // The chat model goes back to the pool before the item animation starts.
        model.InPool(0f);
        ATelements[clickIndex].TaskMoveUp(Vector3.zero);

        HCUtils.TimeTween(0.25f, null, () =>
         {
             atTask_king.TaskMoveDown(kingPos.position);
             CompleteTask(Vector3.zero);
         });
    }
    private void FailChatCallBack(NormalChatModel model)
    {
        model.InPool(0f);
        // The failure is reported after 0.25 seconds. The clicked item is then re-enabled and
        // given the retry hint.
        HCUtils.TimeTween(0.25f, null, () =>
        {
            TaskManualFail();
            ATelements[clickIndex].ElementContent.SetBoxState(true);
            ATelements[clickIndex].Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1402).Item1);
        });
    }
}
