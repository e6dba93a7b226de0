/*
 * Task whose trigger sits at the dong position and answers repeated clicks with a new line of
 * chat. InitTask hides the bone guTou and the dong object and moves the trigger there, and
 * CompleteTask shows guTou again. After acceptance, countInfo is reloaded from dynamic texts 2516
 * to 2521, and nowCickCount, reset to 0, picks the line that GetChatStr returns.
 */
using UnityEngine;

public class AT_IssueTask_ZCSC_LN : AT_IssueTask
{
    public GameObject guTou;//骨头
    public GameObject siChou;//丝绸
    int nowCickCount;//当前点击次数
    public Transform dong;
    /// <summary>
    /// Index 0 goes with the accepting click, and indices 1 to 5 go with later clicks, one per
    /// click.
    /// </summary>
    string[] countInfo = new string[] { "", "汪汪汪汪", "汪汪汪汪汪汪汪", "愚蠢的人类一定不知道我会说话", "金窝银窝都不如我的丝绸狗窝", "啊，想啃骨头" };

    public override void InitTask()
    {
        HCUtils.Hide(guTou);
        triggerEle.transform.localPosition = dong.localPosition;
        HCUtils.Hide(dong.gameObject);

        base.InitTask();
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                countInfo = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2516, 2521).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                nowCickCount = 0;

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isTriggerEle: true, ChatOffset.mid);

                InitATItem();

            }
            else { FailToCLick(); Debug.Log("背包满了稍等再来!"); }

            return;
        }

        // Stops at 5, the last index: the first repeat click shows countInfo[1], and the fifth and
        // all later repeats show countInfo[5].
        if (nowCickCount + 1 <= 5) nowCickCount++;

        // ShowChat is used instead of ReShowChat, so each repeat click puts the current line in
        // the bubble with an empty second text.
        chatModel.ShowChat(triggerEle.ChatPos.position, GetChatStr(), "", () =>
        {
            isChatAni = false;
        }, isTriggerEle: true, ChatOffset.mid);
    }

    protected override string GetChatStr()
    {
        Debug.Log(countInfo[nowCickCount] + nowCickCount);
        return countInfo[nowCickCount];
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        //显示骨头位置
        HCUtils.Show(guTou);
    }
}
