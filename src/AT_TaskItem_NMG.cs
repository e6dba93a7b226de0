/*
 * Task item that forwards results to an AT_IssueTask_MGW_NMG and shows its chat once per click
 * cycle. InitData must run before CheckResult. OnClickChat ignores clicks while a chat is showing
 * or when chatStr is empty, and makes the bubble follow ChatPos only when isChatFollowTarget is
 * set.
 */
using UnityEngine;

public class AT_TaskItem_NMG : AT_TaskItem
{
    private AT_IssueTask_MGW_NMG taskComp;

    public void InitData(AT_IssueTask_MGW_NMG comp)
    {
        taskComp = comp;
    }

    public void CheckResult()
    {
        taskComp.CheckResult();
    }

    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;

        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, ChatPos, strLimit, _colorType, chatOffset);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, null, strLimit, _colorType, chatOffset);
        }
    }

    public virtual void ClickChat()
    {
        OnClickChat();
    }

    /// <summary>
    /// Passed to the chat as its colour type; stays 0 until SetColorType is called.
    /// </summary>
    private int _colorType;

    public void SetColorType(int val) => _colorType = val;

    public void InitStr(string str)
    {
        chatStr = str;
    }
}
