/*
 * Same trigger flow as the other game-launching issue tasks. An accepted first click starts the
 * task, shows its bubble and sets up the items, and a repeat click re-shows the bubble. Either
 * way, game panel 1 opens three seconds later through HCUtils.TimeTween, so each click schedules
 * its own opening.
 */
using UnityEngine;

public class AT_IssueTask_ZSH_LN : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                TriggerTask();
                triggerEle.TriggerGame();

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isTriggerEle: true, chatOffset);

                InitATItem();

                HCUtils.TimeTween(3f, null, () =>
                {
                    //两个传切工作改为静态调用
                    MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
                });
            }
            else { FailToCLick(); }

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });

        HCUtils.TimeTween(3f, null, () =>
        {
            //两个传切工作改为静态调用
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }
}
