/*
 * Runs a keep-coming-back dialogue task. The first click on the trigger element registers the task
 * with the collect box, loads the configured lines and shows the line for count 0. Each later
 * click raises nowCickCount and shows the matching line, and the fourth later click completes the
 * task. isChatAni blocks clicks until a chat callback clears it.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_RMH_YCL : AT_IssueTask
{
    private int nowCickCount;
    private string[] countInfo = new string[]
    {
        "",
        "再等等，就快到你了",
        "三顾茅庐的精神实在难得，但还是要等等",
        "前面客人的作品，马上就好了！",
        "既然你这么坚持不懈，那就给你吧。"
    };

    public override void InitTask()
    {
        base.InitTask();
    }


    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // This is swapped in before GetChatStr first reads it; counts 0 to 4 are read, so
                // five entries are needed.
                countInfo = CFGMananger.Instance.GetDynamicTextFT(833, 837).Item1;
                TriggerTask();
                triggerEle.TriggerGame();

                nowCickCount = 0;
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;

                }, true, ChatOffset.left);
            }
            else
            {
                Debug.Log("背包满了稍等再来!");
                isChatAni = false;
            }
        }
        else
        {
            nowCickCount++;
            chatModel.FlashChatStr(GetChatStr(), string.Empty, true);
            Debug.Log(nowCickCount);
            // Returning here skips ReShowChat, so isChatAni stays set.
            if (nowCickCount >= 4)
            {
                CompleteTask(Vector3.zero);
                return;
            }
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override string GetChatStr()
    {
        return countInfo[nowCickCount];
    }
}
