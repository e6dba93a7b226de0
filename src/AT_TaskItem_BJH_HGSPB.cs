/*
 * Shows the element's chat like the base click, but with a chosen colour index. OnClickChat
 * ignores clicks while a chat is showing or when chatStr is empty. The completion callback clears
 * isShowingChat, and colorIndex comes from ChangeClickChatColor.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_BJH_HGSPB : AT_TaskItem
{
    private int colorIndex;

    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;
        // ChatPos is passed as a follow target only when isChatFollowTarget is set.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, ChatPos, strLimit, colorIndex, chatOffset);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, null, strLimit, colorIndex, chatOffset);
        }
    }

    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }
}
