/*
 * Runs a task whose door opens game panel 7 at any time, and records whether the trigger was
 * clicked after completion. CheckingIsCanCloseTC compares that record with isTaskGet.
 */
using UnityEngine;

public class SZ_AT07 : AT_IssueTask
{
	[Space(20)]
	public ElementContent DoorCliclElementContent;
	public SZ_TC_07 Tc07;

	private bool _isTaskCompleted { get; set; }
	private bool _isCanEnterTC { get; set; }
	public string currectVlaue;

	public override void Awake()
	{
		base.Awake();

		_isTaskCompleted = false;
		_isCanEnterTC = true;
		DoorCliclElementContent.SetL_ClickAction(EnterTC);

		// FlashBox gets false as its second argument at start and true once the task is accepted.
		Tc07.FlashBox(false,false);
	}


	private void EnterTC()
	{
		Tc07.Init(this);
		MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(7);
	}

	protected override void ClickTriggerEle()
	{
		if (isChatAni)
			return;

		isChatAni = true;

		if (!isTaskTrigger)
		{
			Debug.Log(1);
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
			{
				Debug.Log(2);
				Tc07.FlashBox(false, true);	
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
				Debug.Log(3);
				FailToCLick();
			}
		}
		else
		{
			Debug.Log(4);
			chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
			{
				isChatAni = false;
			});
		}
	}

	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
		// After 0.45 seconds, a click on the trigger element also marks the task as completed.
		HCUtils.TimeTween(0.45f, null, () =>
		{
			triggerEle.ElementContent.AddL_ClickAction(() =>
			{
				_isTaskCompleted = true;
			});
		});
	}


	public bool CheckingIsCanCloseTC()
	{
		// True when _isTaskCompleted and isTaskGet are both false or both true; for example,
		// completed but not yet collected gives false.
		return (!(_isTaskCompleted) && !(isTaskGet)) || (_isTaskCompleted && (isTaskGet));
	}
}
