using System;
using UnityEngine;

/// <summary>
/// 秀贵过
/// </summary>
public class AT_Task14_XGG_WELVORIO : AT_IssueTask
{	
	public AT_Task14_BirdFly_WELVORIO bird;

	// Token: 0x060032AD RID: 12973 RVA: 0x00003A2D File Offset: 0x00001E2D
	public override void InitTask()
	{
		base.InitTask();
		bird.SetStartPos();
	}

	// Token: 0x060032AE RID: 12974 RVA: 0x001220EC File Offset: 0x001204EC
	protected override void ClickTriggerEle()
	{
		// Ignores clicks while a chat animation runs; the callback clears the flag.
		if (this.isChatAni)
		{
			return;
		}
		this.isChatAni = true;
		if (!this.isTaskTrigger)
		{
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, base.GetTaskCountInfo(false)))
			{
				base.TriggerTask();
				this.triggerEle.TriggerGame();
				this.chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
			    this.chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr, base.GetChatStr(), delegate ()
			    {
				    this.isChatAni = false;
			    }, true, this.chatOffset);
				base.InitATItem();
				// Init only runs once per bird, so a second trigger keeps the first success
				// action.
				bird.Init(new Action(this.GameSuc));
				return;
			}
			this.FailToCLick();
			return;
		}
		else
		{
			this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, delegate ()
			{
				this.isChatAni = false;
			});
			return;
		}
	}

	// Token: 0x060032AF RID: 12975 RVA: 0x00121C57 File Offset: 0x00120057
	private void GameSuc()
	{
		this.CompleteTask(Vector3.zero);
	}
}
