/*
 * Task item whose chat bubble colour is set by ChangeClickChatColor.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_YCQL_YCL : AT_TaskItem
{
    private int colorIndex = 0;
    /// <summary>
    /// Shows chatStr with colorIndex and a mid offset unless a chat is already showing or the text
    /// is empty. The chat follows ChatPos only when isChatFollowTarget is set, and its close
    /// callback allows the next chat.
    /// </summary>
    protected override void OnClickChat()
    {
        if (isShowingChat)
        {
            return;
        }
        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }
        isShowingChat = true;
        if (isChatFollowTarget)
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            }, ChatPos, strLimit, colorIndex,ChatOffset.mid);
        }
        else
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            },null, strLimit,colorIndex,ChatOffset.mid);
        }
    }

    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }
}
