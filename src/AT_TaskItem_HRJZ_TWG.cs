/*
 * Shows this item's chat bubble with a selectable color index, following ChatPos when
 * isChatFollowTarget is set. isShowingChat blocks repeats until the bubble's callback clears it,
 * and empty chat text shows nothing.
 */
using UnityEngine;
using DG.Tweening;

public class AT_TaskItem_HRJZ_TWG : AT_TaskItem
{
    private int colorIndex;

    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        this.isShowingChat = true;

        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(
                this.chatStr, this.ChatPos.position, this.isTopElement
                , () =>
                {
                    isShowingChat = false;
                }, this.ChatPos, strLimit, this.colorIndex);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(
                this.chatStr, this.ChatPos.position, this.isTopElement
                , () =>
                {
                    isShowingChat = false;
                },  strLimit: this.strLimit, colorIndex: this.colorIndex);
        }
    }

    /// <summary>
    /// Later bubbles use this color index; the default is 0.
    /// </summary>
    public void ChangeClickChatColor(int index = 0)
    {
        this.colorIndex = index;
    }
}
