/*
 * Runs a task whose first accepted click shows a chat and then opens game panel 3, with a
 * retry-or-give-up flow when the game fails. Tc03 has its path data corrected before the task
 * triggers, and it is initialised only when the panel is entered after that first chat ends.
 */
using DG.Tweening;
using UnityEngine;

public class SZ_AT03 : AT_IssueTask
{

	public SZ_TC_03 Tc03;

	public override void Awake()
	{
		base.Awake();
	}

	public override void InitTask()
	{
		base.InitTask();
	}

	protected override void ClickTriggerEle()
	{
		if (isChatAni)
			return;

		isChatAni = true;

		if (!isTaskTrigger)
		{
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
			{
				Tc03.CorrectPathData();

				TriggerTask();

				triggerEle.TriggerGame();

				chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
				chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
				{
					isChatAni = false;

					EnterPanel();
				}, true, chatOffset);

				InitATItem();
			}
			else
			{
				FailToCLick();
			}
		}
		else
		{
			// Reopening skips Tc03.Init, so the panel keeps the state it had from its first entry.
			MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);

			chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
			{
				isChatAni = false;
			});
		}
	}

	private void EnterPanel()
	{
		Tc03.Init(this);

		MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
	}

	public void TaskFailureDotings()
	{
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
		{
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
			{
				// Clearing the flag first makes ClickTriggerEle take the first-click branch again
				// instead of only reopening the panel.
				isTaskTrigger = false;

				InitTask();

				ClickTriggerEle();

			}, () =>
			{
				TaskManualFail();

				Tc03.CloseWindow();
			});

		}, 1301, achievementID);
	}

	public void InitTriggerShow()
	{
		// The trigger is visible only once achievement slot 8 is complete.
		triggerEle.gameObject.SetActive(MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[8]);
	}
}
