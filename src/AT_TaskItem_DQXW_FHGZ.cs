/*
 * A chat item whose click bubble uses a chosen colour index. OnClickChat skips the call while a
 * bubble is showing or the text is empty; otherwise it passes colorIndex and the middle offset to
 * the level's auto-recycling chat. ShowChat gives other code the same path, and
 * ChangeClickChatColor sets the colour for later bubbles.
 */
using DG.Tweening;
using UnityEngine;


public class AT_TaskItem_DQXW_FHGZ : AT_TaskItem
{
    private int colorIndex;
    protected override void OnClickChat()
    {
        //聊天互相打断机制
        if (isShowingChat)
        {
            return;
        }

        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }

        isShowingChat = true;
        
        //如果聊天框可以随着目标走动
        if (isChatFollowTarget)
        {
            // Passing ChatPos lets the bubble follow it; the other branch passes null so the
            // bubble stays where it opened.
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            },ChatPos, strLimit,colorIndex, ChatOffset.mid);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            },null, strLimit,colorIndex, ChatOffset.mid);
        }
    }

    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }

    public void ShowChat()
    {
        OnClickChat();
    }
}
