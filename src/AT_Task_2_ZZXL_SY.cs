using DG.Tweening;


using UnityEngine;

public class AT_Task_2_ZZXL_SY : AT_IssueTask
{
    private int nowCickCount;

    /// <summary>
    /// Holds 13 lines, indices 0 to 12, matching the highest count GetChatStr reads.
    /// </summary>
    private string[] countInfo = new string[] { "阳光，沙滩~", "噢，真是巴适的生活", "午休一小会儿吧~",
        "呼呼(熟睡中)","沙滩，阳光，海浪（梦话）","呼呼(熟睡中)",
        "呼呼(动了动身子)","惬意的生活！（梦话）","我爱死这生活了！（梦话）",
        "呼呼(浅睡中)","是你啊 找我有什么事情吗？（惊醒）","额 你想找几个珍珠呀","我这正好有一串项链就送给你了吧！",
    };
    public Sprite sprite_Normal;
    public Sprite sprite_Sleep;

    public SpriteRenderer sp_Nvren;
    public override void InitTask()
    {
        base.InitTask();
        // Replaces the inline lines with configured texts; GetChatStr reads up to index 12, so the
        // returned array must have at least 13 entries.
        this.countInfo = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(106, 118).Item1;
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
                // Last sibling is drawn on top of the other children of the same parent.
                this.chatModel.transform.SetAsLastSibling();
                this.chatModel.oneLineMaxStrCount = 10;
                chatModel.chatStrDuringTime = 1.5f;
                this.chatModel.ShowChat(this.triggerEle.ChatPos.position, triggerChatStr, this.GetChatStr(), () =>
                {
                    isChatAni = false;

                }, true, ChatOffset.mid);
                this.triggerEle.TriggerGame();
            }
            else
            {
                // isChatAni is cleared here, so a later tap can try again.
                isChatAni = false;
                Debug.Log("背包满了稍等再来!");
            }
        }
        else
        {
            this.nowCickCount++;
            this.chatModel.FlashChatStr(this.GetChatStr(), string.Empty, true);

            if (nowCickCount == 2)//睡觉
            {
                sp_Nvren.sprite = sprite_Sleep;
            }
            if (nowCickCount == 10)//站立
            {
                this.sp_Nvren.sprite = sprite_Normal;
            }
            // On this branch isChatAni is never cleared, so no further taps are handled after
            // completion starts.
            if (nowCickCount >= 12)
            {
                this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, () =>
                {
                    CompleteTask(Vector3.zero);
                });
            }
            else
            {
                this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, () =>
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
