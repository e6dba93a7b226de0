/*
 * Runs a question-and-find task over the trigger figures. Clicking one starts the task and it asks
 * its question; the other figures must then be clicked in cyclic order. After three correct
 * clicks, the next trigger click closes the chat and completes the task; a wrong click calls
 * TaskManualFail. InitTask sets each trigger's starting handler, and the answer handlers are added
 * on top once the task starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 找色彩题
/// </summary>
public class AT_Task12_MSHX_WELVORIO : AT_IssueTask
{
	public AT_TriggerElement[] triggers;

    private bool isCanClickEnd;

	private string[] tianWangChats = new string[] {
		"你找找看，谁的姿势威武，手持长剑。",
		"你找找看，谁比了个赞。",
		"你找找看，谁手拿琵琶，仿佛音乐大家。",
		"你找找看，谁的面色红润有光泽？"
	};

    /// <summary>
    /// Index of the figure that started the task; -1 until then.
    /// </summary>
    private int triggerID = -1;
    /// <summary>
    /// Figures clicked in the right order; a count of three allows the ending.
    /// </summary>
    private List<int> isClickID = new List<int>();
    /// <summary>
    /// Figure expected next, stepped by GetNextID from triggerID.
    /// </summary>
    private int nextRightID = -1;
    private bool isOver;

	// Token: 0x0600329D RID: 12957 RVA: 0x001258A7 File Offset: 0x00123CA7
	public override void Awake()
	{
		this.finishElement.Hide();
		this.finishElement.ElementContent.SetL_ClickAction(new Action(this.TaskGot));
		this.InitTriggers();
	}

	// Token: 0x0600329F RID: 12959 RVA: 0x001258D8 File Offset: 0x00123CD8
	private void InitTriggers()
	{
		for (int i = 0; i < this.triggers.Length; i++)
		{
			this.triggers[i].Init_Chat(false, "");
			// Clears every trigger's chat and puts it at z -2; also runs after a failure or a
			// reward.
			HCUtils.SetLocalPositionZ(this.triggers[i].transform, -2f);
		}
	}

	// Token: 0x060032A0 RID: 12960 RVA: 0x0012592C File Offset: 0x00123D2C
	public override void InitTask()
	{
		this.finishElement.isInit = true;
		this.setCount = 4;
		for (int i = 0; i < this.triggers.Length; i++)
		{
			int temp = i;
			this.triggers[i].InitTriggerState(this.finishElement, this, false);
			this.triggers[i].ElementContent.SetL_ClickAction(delegate()
			{
				this.ClickTriggerEle(temp);
			});
		}
	}

	protected void ClickTriggerEle(int id)
	{
		if (!this.isTaskTrigger)
		{
			this.triggerEle = this.triggers[id];
			// ClickATTask decides whether the task may start; on refusal the click is reported as
			// failed and triggerEle is cleared.
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, base.GetTaskCountInfo(false)))
			{
				// Configured texts 507..510 replace the built-in questions, indexed by trigger.
				this.tianWangChats = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(507, 510).Item1;
				this.isChatAni = true;
				base.TriggerTask();
				this.triggerID = id;
				this.triggers[this.triggerID].TriggerGame();
				// Example: starting from figure 1, the expected order is 2, 3, 0.
				this.nextRightID = GetNextID(this.triggerID);
                ExceptTriggerRenew();
                // 神仙的聊天处理
                this.chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggers[this.triggerID].isTopElement);
				this.chatModel.ShowChat(this.triggers[this.triggerID].ChatPos.position, this.tianWangChats[this.triggerID], base.GetChatStr(), delegate ()
				{
					this.isChatAni = false;
				}, true, ChatOffset.mid);
				base.InitATItem();
				return;
			}
			FailToCLick();
			triggerEle = null;
			return;
		}
		else
		{
            // 如果交互完成
			if (isOver)
			{
				return;
			}
            // isOver stops a second click from running the ending twice; before three right
            // answers a click only reshows the chat.
            if (isCanClickEnd)
            {
	            // 改变状态
                isOver = true;
                chatModel.EndChat(delegate ()
                {
                    isClickID.Add(triggerID);
                    chatModel.FlashChatStr(MonoSingleton<CFGMananger>.Instance.GetDynamicText(511).Item1, string.Empty, true);
                    chatModel.ReShowChat(delegate ()
                    {
                        CompleteTask(Vector3.zero);
                    });
                });
            }
            else
            {
                chatModel.ReShowChat(delegate ()
                {
                    isChatAni = false;
                });
            }
			return;
		}
	}

	void ExceptTriggerRenew()
    {
		// Gives each other figure its question text and an answer-order handler; the starting
		// figure is skipped, so it keeps only ClickTriggerEle.
		for (int i = 0; i < triggers.Length; i++)
		{
			if (i != triggerID)
			{
				int temp = i;
				triggers[i].Init_Chat(1, true, tianWangChats[i]);
				triggers[i].ElementContent.AddL_ClickAction(delegate ()
				{
					ClickTriggerPlayer(temp);
				});
			}
		}
	}

	void ClickTriggerPlayer(int clickID)
    {
        // Repeat clicks on an answered figure are ignored rather than failing.
        if (isClickID.Contains(clickID))
        {
            Debug.Log("继续");
			return;
        }

        if (nextRightID == clickID)
        {
            isClickID.Add(clickID);
			nextRightID = GetNextID(nextRightID);

            if (isClickID.Count == 3)
			{
				// 可以结束
				isCanClickEnd = true;
            }
        }
        else
        {
			TaskManualFail();
        }
    }

	// Token: 0x060032A1 RID: 12961 RVA: 0x00125A70 File Offset: 0x00123E70
	public override void CompleteTask(Vector3 completePos)
	{
		this.isTaskEnd = true;
		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(this.achievementID);
		if (this.chatModel != null)
		{
			this.chatModel.EndChat(null);
		}
		// Ends the starting figure with a success line after the chat closes.
		this.triggers[this.triggerID].TaskEnd(true, "下次再来帮我把！");
	}

	// Token: 0x060032A2 RID: 12962 RVA: 0x00125AC5 File Offset: 0x00123EC5
	public override void CloseTask()
	{
		this.isTaskEnd = true;
		// On close, the starting figure shows the failure line and all triggers reset.
		this.triggers[this.triggerID].TaskEnd(false, this.taskFailChatStr);
		this.InitTriggers();
	}

	// Token: 0x060032A3 RID: 12963 RVA: 0x0012595D File Offset: 0x00123D5D
	public override void TaskGot()
	{
		base.TaskGot();
		this.InitTriggers();
	}

	int GetNextID(int id)
	{
		// Cycles 0→1→2→3→0; any id above 2 wraps to 0.
		if (id <= 2)
			return id + 1;
		else
			return 0;
	}
}
