/*
 * Shows the item's chat bubble but passes colorIndex, set by ChangeClickChatColor, so
 * AT_IssueTask_HH_DALSAVEX can switch colours per step. Clicks are ignored while a bubble is
 * showing or when chatStr is empty.
 */
using UnityEngine;
using DG.Tweening;

public class AT_TaskItem_HH_DALSAVEX : AT_TaskItem
{
    private int colorIndex;
    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, ChatPos, strLimit, colorIndex, ChatOffset.mid);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; },null, strLimit, colorIndex, ChatOffset.mid);
        }
    }

    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }
}
