/*
 * Lets an entry open the WZJQ game panel and, until that happens, replays a train animation at
 * random intervals. InitTask wires the entry and starts the replay loop, and InitATItem passes
 * this task to tc_comp. ShowChat and ChatEnd are public entry points for the issue chat, and
 * TaskGot lets tc_comp close its window.
 */
using DG.Tweening;
using UnityEngine;
//乌泽金齐
public class AT_Issue_WuZeiJinQi : AT_IssueTask
{
    public ElementContent entry;
    public TC_Game3_WZJQ_LS tc_comp;
    public Animation train_anim;
    private bool isDiver = true;
    public override void InitTask()
    {
        base.InitTask();
        entry.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel((int)E_GamePanelType.Issue_WZJQ);
            train_anim.Stop();
            // Stops the replay loop at its next check; a wait already running can still play the
            // animation once more.
            isDiver = false;
        });
        ShowTrain();
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerGame(this);
    }

    public void ChatEnd()
    {
        chatModel.EndChat();
    }
    public void ShowChat()
    {
        chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
        chatModel.chatStrDuringTime = 3;

        chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.isCanCloseWindow = true;
    }
    public void ShowTrain()
    {
        if (!isDiver)
        {
            return;
        }
        // Each round passes HCUtils.TimeTween a random whole number from 10 to 29, plays "train",
        // passes 8 more, then checks isDiver again.
        HCUtils.TimeTween(UnityEngine.Random.Range(10, 30), null, () => {
            train_anim.Play("train");
            HCUtils.TimeTween(8, null, () => {
                ShowTrain();

            });
        });

    }
}
