/*
 * Starts this task when its trigger element is tapped: taps are ignored while isChatAni is set, an
 * already triggered task only replays its chat, and otherwise CollectBox.ClickATTask chooses
 * between starting the task and FailToCLick.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_FLTT_SD : AT_IssueTask
{
	protected override void ClickTriggerEle()
	{
		if (this.isChatAni)
		{
			return;
		}
		this.isChatAni = true;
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
			// winTrigger is enabled only here, after CollectBox has accepted the task.
			this.winTrigger.enabled = true;
			return;
		}
		this.FailToCLick();
	}

	public BoxCollider2D winTrigger;
}
