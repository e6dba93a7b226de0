/*
 * Quiz item whose click chat uses a colour index that the task switches to 1 through ChangeDialog.
 * ShowDialog lets the task's coroutine make the item speak through the same OnClickChat guards.
 * ShowTaskDialog shows a line through a task chat model with a display time of 4.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_SDQSP_SD : AT_TaskItem
{
    private int colorIndex /*chat字体颜色*/;
    [HideInInspector]
    public bool isTrigger;
    /// <summary>
    /// isOne records that a chat was shown while isTrigger was set.
    /// </summary>
    private bool isOne;
    private ATTriggerChatModel chatModel;
    public void ShowTaskDialog(string taskDialog)
    {
        // Takes a chat model from the scene manager and sets its line limit to strLimit and its
        // display time to 4 before showing. It passes no second string and an empty callback.
        chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(isTopElement);
        chatModel.oneLineMaxStrCount = strLimit;
        chatModel.chatStrDuringTime = 4;
        chatModel.ShowChat(ChatPos.position, taskDialog, null, delegate
        {
        }, false, chatOffset);
    }

    public void ChangeDialog()
    {
        colorIndex = 1;
    }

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

        // Only the first chat shown while isTrigger is true sets isOne.
        if (!isOne && isTrigger)
        {
            isOne = true;
        }

        // ChatPos is the follow target only when isChatFollowTarget is set, and the item's own
        // chatOffset is used.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position,
                                                                                       isTopElement,
                                                                                       () => { isShowingChat = false; },
                                                                                       ChatPos, strLimit, colorIndex, chatOffset);

        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position,
                                                                                       isTopElement,
                                                                                       () => { isShowingChat = false; },
                                                                                       null, strLimit, colorIndex, chatOffset);

        }
    }

    /// <summary>
    /// Goes through the same busy and empty-string guards as a click.
    /// </summary>
    public void ShowDialog()
    {
        OnClickChat();
    }
}
