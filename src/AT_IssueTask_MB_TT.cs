/*
 * Runs a talk-three-times task. Once the task is triggered, a later click on the trigger element
 * registers an action that shows the next of three config lines in a pooled bubble. After the
 * third bubble closes, the task completes and biandan is shown.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MB_TT : AT_IssueTask
{
    public Transform biandan;
    private string[] chatStrs = new string[] { "扁担你找到了？", "让你找扁担，找我干嘛？", "原来扁担在我背上啊？" };
    private int clickTotalTimes;
    private bool isClick;

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)) == true)
            {
                // Loads the three lines from config 1213 to 1215. The click action indexes them by
                // clickTotalTimes, which is 2 on the last bubble.
                chatStrs = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1213, 1215).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isFlash: true, chatOffset: chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
            // This runs whether or not the collect box accepted the task, and it turns off element
            // 0's own box.
            ATelements[0].ElementContent.SetBoxState(false);
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
            triggerEle.ElementContent.SetL_ClickAction(() =>
            {
                // isClick stays set until the bubble callback, so clicks during a bubble are
                // dropped.
                if (isClick)
                    return;
                isClick = true;
                NormalChatModel model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                model.chatStrDuringTime = 2f;
                model.SetCutTextState(true);
                model.ShowChat(triggerEle.ChatPos.position, chatStrs[clickTotalTimes], (modle) =>
                {
                    modle.InPool(0);
                    isClick = false;
                    clickTotalTimes++;
                    // After the third finished bubble, element 0 moves up, shows its effect when
                    // enabled, and the task completes.
                    if (clickTotalTimes >= 3)
                    {
                        ATelements[0].TaskMoveUp(Vector3.zero, false);
                        if (isEleShowEffect)
                        {
                            ATelements[0].ShowEffect();
                        }
                        CompleteTask(Vector3.zero);
                    }
                }, null, 0, ChatOffset.mid);
            });
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        HCUtils.Show(biandan);
    }
}
