/*
 * Runs a task whose door opens game panel 5 only between trigger acceptance and completion or
 * timeout, and shows a fountain once the task is done. _isCanClickElment gates the door and is
 * cleared on both completion and timeout.
 */
using UnityEngine;

public class SZ_AT05 : AT_IssueTask
{
	[Space(20)]
	public ElementContent doorElment;
	public SZ_TC_05 Tc05;

	public GameObject fountain;
	bool _isCanClickElment;

	public override void Awake()
	{
		base.Awake();

		doorElment.SetL_ClickAction(Btn_Enter);

		_isCanClickElment = false;

		fountain.SetActive(false);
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
				// Set before triggering so the door works as soon as the task is accepted.
				_isCanClickElment = true;

				TriggerTask();

				triggerEle.TriggerGame();

				chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
				chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
				{
					isChatAni = false;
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
			chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
			{
				isChatAni = false;
			});
		}
	}

	public override void CompleteTask(Vector3 completePos)
	{
		_isCanClickElment = false;
		fountain.SetActive(true);
		base.CompleteTask(completePos);
	}

	private void Btn_Enter()
	{
		if (!_isCanClickElment)
			return;

		Tc05.Init(this);
		MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
	}

	public override void TaskTimeOut()
	{
		_isCanClickElment = false;
		base.TaskTimeOut();
		// Panel 5 is closed after the base timeout handling has run.
		Tc05.CloseWindow();
	}

	public void InitObjecyShow()
	{
		// Restores the fountain on load from achievement slot 5.
		fountain.SetActive(MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[5]);
	}
}
