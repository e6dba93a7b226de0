/*
 * Accepts a task that unlocks a mini-game: once the collect box accepts the task, the trigger chat
 * opens and the extra element is shown, and clicking that element asks the level scene manager to
 * open game panel 5. The click action is registered once in Start, while the element itself is
 * only shown on acceptance.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_BJZT_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;

    private void Start()
    {
        elementContent.AddL_ClickAction(()=> { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
        });
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            bool isGot = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            if (isGot)
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);
                HCUtils.Show(elementContent.gameObject);
            }
            else { FailToCLick(); }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }        
    }
}
