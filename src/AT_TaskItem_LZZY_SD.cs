/*
 * Task item whose click chat uses a colour index set by its task, always at the middle offset.
 * OnClickChat ignores a click while a chat is showing or chatStr is empty. Otherwise it shows an
 * auto-recycled chat whose callback clears isShowingChat again.
 */
using DG.Tweening;

public class AT_TaskItem_LZZY_SD : AT_TaskItem
{
    private int colorIndex /*chat字体颜色*/;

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

        // ChatPos is passed as the transform to follow only when isChatFollowTarget is set;
        // otherwise null is passed.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position,
                                                                                       isTopElement,
                                                                                       () => { isShowingChat = false; },
                                                                                       ChatPos, strLimit, colorIndex, ChatOffset.mid);

        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position,
                                                                                       isTopElement,
                                                                                       () => { isShowingChat = false; },
                                                                                       null, strLimit, colorIndex, ChatOffset.mid);

        }
    }

    /// <summary>
    /// Defaults to 0; AT_IssueTask_LZZY_SD passes 1 when the task is triggered.
    /// </summary>
    public void ChangeClickChatColor(int index=0)
    {
        colorIndex = index;
    }
}
