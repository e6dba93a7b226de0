/*
 * Counts progress against setCount plus one, with item 0 worth two steps, and completes the task
 * when the count reaches that target.
 */
using DG.Tweening;
using UnityEngine;

public class SZ_AT10 : AT_IssueTask
{
	int _clickIndex { get; set; } = -1;

	protected override string GetChatStr()
	{

		if (isShowCount)
		{
			return HCUtils.AddRichColor(nowCount + "/" + (setCount+1), "8C1111");
		}
		else
		{
			return HCUtils.AddRichColor(nowCount + "/" + (setCount + 1), "8C1111");
		}

	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{

		_clickIndex = clickItemIndex;
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

		ATelements[clickItemIndex].ElementContent.SetBoxState(false);
		AddTaskInfo();

		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
		chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
		ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

		if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();
		// For example, setCount 3 gives a target of 4; the setCount != 0 check keeps a zero
		// setCount from completing here.
		if (nowCount == setCount + 1 && setCount != 0)
		{
			CompleteTask(ATelements[clickItemIndex].ChatPos.position);
		}
	}

	public override void AddTaskInfo()
	{
		// Item 0 runs the base step an extra time, so it moves progress forward as two clicks
		// would.
		if (_clickIndex == 0)
			base.AddTaskInfo();
		base.AddTaskInfo();
	}

	public override string GetTaskCountInfo(bool isAutoAdd = false)
	{
		if (isShowCount)
		{
			return nowCount + "/" + (setCount +1);
		}
		else
		{
			return nowCount + "/" + (setCount+1);
		}
	}
}
