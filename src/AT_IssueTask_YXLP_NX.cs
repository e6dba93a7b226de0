/*
 * Accepting the task loads two config lines, makes npc2 speak the first, then swaps the trigger's
 * own chat to the second. The trigger chat is ended and re-shown with the new line, and
 * elementContent, which opens game panel 1, is enabled. On completion npc2's original chat is
 * restored and the button is disabled.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YXLP_NX : AT_IssueTask
{
    #region FN
    [Space(20)]
    public ChatElement npc2;
    public string[] npcChat;
    public ElementContent elementContent;
    private string npc2StartChat;
    void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;

        //没有触发
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                 // npcChat[0] is npc2's line and npcChat[1] becomes the trigger's new chat text.
                 // The code reads only these two.
                 npcChat = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1616, 1617).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //显示AT
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);

                InitATItem();
            }//背包满了
            else
            {
                FailToCLick();
                return;
            }
            // This runs only once the task has been taken.
            npc2StartChat = npc2.chatStr;
            npc2.Init_Chat(1, true, npcChat[0]);

            HCUtils.TimeTween(1f, null, () =>
            {
                npc2.ClickChat();
            });
            HCUtils.TimeTween(2.2f, null, () =>
            {
                // The swap to npcChat[1] and the enabling of elementContent happen only if the
                // opening chat is still animating at 2.2 s; otherwise neither happens.
                if (isChatAni)
                {
                    chatModel.EndChat(() =>
                    {
                        triggerChatStr = npcChat[1];
                        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
                        isChatAni = true;
                        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
                        {
                            isChatAni = false;
                        });
                        elementContent.SetBoxState(true);

                    });
                }
            });

        }//已经触发
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        elementContent.SetBoxState(false);
        npc2.Init_Chat(0, true, npc2StartChat);
    }
    #endregion
}
