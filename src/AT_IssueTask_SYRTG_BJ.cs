/*
 * Gates a mini-game behind the task: the extra element starts with its box off, accepting the task
 * turns the box on, and clicking the element turns the box off again and opens game panel 6. On
 * timeout the game window is closed if it is open, and the element is hidden.
 */
using RedScarf.UGUI;
using UnityEngine;

public class AT_IssueTask_SYRTG_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_SYRTG;
    public TC_Game4_SYRTG_BJ tC_Game4_SYRTG_BJ;

	private void Start()
	{
        elementContent_SYRTG.SetBoxState(false);
        elementContent_SYRTG.AddL_ClickAction(()=> {
            // The box is turned off on each click, before the panel opens.
            elementContent_SYRTG.SetBoxState(false);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(6);
        });
	}

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        // Only an open window is closed; the element is hidden either way.
        if (tC_Game4_SYRTG_BJ.isInOpen)
        {
            tC_Game4_SYRTG_BJ.CloseWindow();
        }
        HCUtils.Hide(elementContent_SYRTG.gameObject);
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
                }, true, ChatOffset.mid);
                // Turns on the box that Start switched off.
                elementContent_SYRTG.SetBoxState(true);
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
