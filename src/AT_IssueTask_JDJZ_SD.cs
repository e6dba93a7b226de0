/*
 * Follows the same trigger flow as AT_IssueTask_FLTT_SD, but acceptance turns elementContent's box
 * state on. TaskEnd undoes the setup: after the base cleanup it turns off every entry in boxs,
 * closes the tC_Game0_JDJZ_SD panel and turns elementContent's box state off again.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;

public class AT_IssueTask_JDJZ_SD : AT_IssueTask
{
	protected override void ClickTriggerEle()
	{
		if (this.isChatAni)
		{
			return;
		}
		this.isChatAni = true;
		// Once the task is triggered, a tap only replays the existing chat, and its callback
		// clears isChatAni so later taps work again.
		if (this.isTaskTrigger)
		{
			this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, delegate()
			{
				this.isChatAni = false;
			});
			return;
		}
		if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
		{
			this.TriggerTask();
			this.triggerEle.TriggerGame();
			this.chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
			this.chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr, this.GetChatStr(), delegate()
			{
				this.isChatAni = false;
			}, true, this.chatOffset);
			this.InitATItem();
			this.elementContent.SetBoxState(true);
			return;
		}
		this.FailToCLick();
	}

	protected override void TaskEnd()
	{
		base.TaskEnd();
		for (int i = 0; i < this.boxs.Length; i++)
		{
			this.boxs[i].SetBoxState(false);
		}
		this.tC_Game0_JDJZ_SD.CloseWindow();
		this.elementContent.SetBoxState(false);
	}

	public ElementContent elementContent;

	public ElementContent[] boxs;

	public TC_Game0_JDJZ_SD tC_Game0_JDJZ_SD;
}
