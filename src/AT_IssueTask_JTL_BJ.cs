/*
 * Drives a task played through three mini-game panels in sequence from one shop element. After the
 * task is accepted the element is shown; its click opens panel 2, 3 or 4 depending on which stages
 * tcOver marks as done, and ReShow lets a stage show the next configured chat line. On timeout the
 * task sets taskIsFail, closes whichever game windows are open and hides the element.
 */
using UnityEngine;

public class AT_IssueTask_JTL_BJ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_JTL;
    public TC_Game2_JTLHZ_BJ tC_Game2_JTLHZ_BJ;
    public TC_Game2_JTLDL_BJ tC_Game2_JTLDL_BJ;
    public TC_Game2_JTLPT_BJ tC_Game2_JTLPT_BJ;
    /// <summary>
    /// These are default stage lines, replaced from config entries 705 and 706 when the task is
    /// accepted; ReShow indexes them with 0 or 1.
    /// </summary>
    string[] chatStr = new string[] { "真棒！完成了第一步，接下来点击店铺继续下一步掐丝吧。", 
        "你看起来蛮有天赋的嘛，要来上班吗？接下来是点蓝，继续点击店铺吧。" };
    [HideInInspector]
    public bool taskIsFail;
    /// <summary>
    /// These are the stage flags; nothing in this class writes them.
    /// </summary>
    [HideInInspector]
    public bool[] tcOver = new bool[2];

	private void Start()
	{
        elementContent_JTL.AddL_ClickAction(()=> {
            // Example: tcOver {true, false} opens panel 3, while {false, true} matches no branch
            // and opens nothing.
            if (!tcOver[0] && !tcOver[1])
            {
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
            }
            else if (tcOver[0] && !tcOver[1])
            {
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
            }
            else if (tcOver[0] && tcOver[1])
            {
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
            }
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
                chatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(705, 706).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                },true, ChatOffset.mid);
                HCUtils.Show(elementContent_JTL.gameObject);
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

	public override void TaskTimeOut()
	{
		base.TaskTimeOut();
        taskIsFail = true;
        if (tC_Game2_JTLDL_BJ.isInOpen)
        {
            // This game gets GameFail, while the other two windows are only closed.
            tC_Game2_JTLDL_BJ.GameFail();
        }
        if (tC_Game2_JTLPT_BJ.isInOpen)
        {
            tC_Game2_JTLPT_BJ.CloseWindow();
        }
        if (tC_Game2_JTLHZ_BJ.isInOpen)
        {
            tC_Game2_JTLHZ_BJ.CloseWindow(); 
        }
        HCUtils.Hide(elementContent_JTL.gameObject);
	}

    public void ReShow(int index)
    {
        chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[index], GetChatStr(), () =>
        {
            isChatAni = false;
        }, true, ChatOffset.mid);
    }

}
