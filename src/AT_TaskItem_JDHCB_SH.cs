/*
 * Task item that shows its own chat line and fades in a set of bubble buttons, each made clickable
 * when its fade-in ends. CloseTaskDialog ends the chat and fades them out, so it relies on
 * ShowTaskDialog having set chatModel first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_TaskItem_JDHCB_SH : AT_TaskItem
{
    [Space(20f)]
    public string taskDialog;
    public ElementContent[] btns;

    ATTriggerChatModel chatModel;

    public void ShowTaskDialog()
    {
        chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(isTopElement);
        chatModel.ShowChat(ChatPos.position, taskDialog, null, () =>
        {
            ShowPaoPao();
        }, false, chatOffset);
        // Called both here and in the chat callback, so the bubbles fade in without waiting for
        // the chat to finish.
        ShowPaoPao();

        chatModel.chatStrDuringTime = 9999999;
    }

    void ShowPaoPao()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            int temp = i;
            btns[temp].SprteR.DOFade(1, 1).OnComplete(() =>
            {
                btns[temp].SetBoxState(true);
            });
        }
    }

    void ClosePaoPao()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            int temp = i;
            // Clickability is removed as soon as the fade-out starts, not when it ends.
            btns[temp].SprteR.DOFade(0, 1).OnPlay(() =>
            {
                btns[temp].SetBoxState(false);
            });
        }
    }


    public void CloseTaskDialog()
    {
        chatModel.EndChat();
        ClosePaoPao();
    }
}
