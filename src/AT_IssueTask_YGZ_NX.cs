/*
 * Links this task to game panel 4 and to tC_Game5_NMB_NX. Accepting the task starts that game,
 * elementContent opens the panel, and TaskGot shows the game's close object and sets up its chat.
 * Clicks after triggering only replay the existing chat bubble.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YGZ_NX : AT_IssueTask
{
    #region 函数拓展接口
    [Space(20)]
    public ElementContent elementContent;
    public TC_Game5_NMB_NX tC_Game5_NMB_NX;
    void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);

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
                // The game starts before TriggerTask, so it is already running when the task state
                // changes.
                tC_Game5_NMB_NX.StartGame();
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //显示AT
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);

            }//背包满了
            else
            {
                FailToCLick();
            }
        }//已经触发
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    #endregion
    public override void TaskGot()
    {
        base.TaskGot();
        Show(tC_Game5_NMB_NX.obj_Close);
        tC_Game5_NMB_NX.InitNMWChat();
    }
}
