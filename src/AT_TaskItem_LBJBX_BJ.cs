/*
 * Task item whose click chat passes a stored text colour index to the level's auto-recycling chat;
 * ChangeClickChatColor only changes that index, and later clicks use it.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

/// <summary>
/// AT_TaskItem_LBJBX_BJ
/// </summary>
public class AT_TaskItem_LBJBX_BJ : AT_TaskItem
{
    private int colorIndex = 0;
    protected override void OnClickChat()
    {
        // Empty text returns before the flag is set, and a shown chat blocks further clicks until
        // its callback clears isShowingChat.
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;
        // Both calls are identical except that ChatPos is passed as the follow target only when
        // isChatFollowTarget is set; otherwise null is passed.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            }, ChatPos, strLimit,colorIndex);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            },null, strLimit, colorIndex);
        }
    }
    /// <summary>
    /// 0-黑色字体 √  1-白色字体
    /// </summary>
    public void ChangeClickChatColor(int index=0)
    {
        colorIndex = index;
    }
}
