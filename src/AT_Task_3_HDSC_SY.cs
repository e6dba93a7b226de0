using DG.Tweening;
using UnityEngine;

public class AT_Task_3_HDSC_SY : AT_IssueTask
{
    private string[] countInfo = new string[]
    {
        "噢，杰克~","噢，肉丝","U jump,I jump~","U jump,I I laugh"
    };
    private int nowCickCount;
    public Transform trans_chatPosNv;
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
        if (!this.isTaskTrigger)
        {
            //加入背包
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
            {
                isTaskTrigger = true;
                nowCickCount = 0;
                this.chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);

                this.chatModel.oneLineMaxStrCount = 20;
                this.chatModel.chatStrDuringTime = 1f;
                this.chatModel.ShowChat(trans_chatPosNv.position, triggerChatStr, this.GetChatStr(), () =>
                {
                    isChatAni = false;

                }, true, ChatOffset.mid);
                this.triggerEle.TriggerGame();
            }
            else
            {
                Debug.Log("背包满了稍等再来!");
                // Cleared so that a later tap can try again.
                isChatAni = false;
            }
        }
        else
        {
            this.nowCickCount++;
            this.chatModel.FlashChatStr(this.GetChatStr(), string.Empty, true);

            // countInfo.Length - 1 is 3, so the fourth line is final; this is checked before the
            // count 1 and 2 branches.
            if (this.nowCickCount >= countInfo.Length - 1)
            {
                this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, () =>
                {
                    CompleteTask(Vector3.zero);
                });
            }
            else if (nowCickCount == 1)
            {
                this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, () =>
                {
                    isChatAni = false;

                });
            }
            else if (nowCickCount == 2)
            {
                this.chatModel.ReShowChat(trans_chatPosNv.position, () =>
                {
                    isChatAni = false;

                });
            }
        }

    }

    protected override string GetChatStr()
    {
        return this.countInfo[nowCickCount];
    }

}
