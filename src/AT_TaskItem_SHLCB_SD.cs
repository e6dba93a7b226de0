/*
 * Request item whose click chat uses colour index 1. On the first chat shown while isTrigger is
 * set, it enables the box passed in through ChangeDialogAndSetBox. Otherwise its clicks behave
 * like the plain item chat, ignoring a click while a chat shows or chatStr is empty.
 */
using DG.Tweening;
using HCSDK;
using UnityEngine;

public class AT_TaskItem_SHLCB_SD : AT_TaskItem
{
    private int colorIndex /*chat字体颜色*/;
    private ElementContent ec;
    [HideInInspector]
    public bool isTrigger;
    private bool isOne;
    /// <summary>
    /// Called from AT_IssueTask_SHLCB_SD.InitATItem with the prop content; ec must be set before a
    /// click arrives with isTrigger true.
    /// </summary>
    public void ChangeDialogAndSetBox(ElementContent box)
    {
        colorIndex = 1;
        ec= box;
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

        // isOne makes the prop box enable happen only once.
        if (!isOne&&isTrigger)
        {
            isOne = true;
            ec.SetBoxState(true);
        }

        // ChatPos is passed as the follow target only when isChatFollowTarget is set.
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
}
