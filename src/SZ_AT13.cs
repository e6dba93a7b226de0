/*
 * Shows task progress against setCount minus one, where items 1 and 2 each count as half a step.
 * Both count-text methods record those two clicks in _clickBridsCount as a side effect, using the
 * index stored by ClickAchieveItem.
 */
using DG.Tweening;
using UnityEngine;

public class SZ_AT13 : AT_IssueTask
{

	bool[] _clickBridsCount { get; set; } = new bool[2];

	int _clickIndex { get; set; } = -1;

	int GetClickIndexCount()
	{
		int _allCount = 0;
		for (int i = 0; i < _clickBridsCount.Length; i++)
		{
			if (_clickBridsCount[i])
			{
				_allCount++;
			}

		}
		return _allCount;
	}
	protected override string GetChatStr()
	{

		if (isShowCount)
		{
			if (_clickIndex >= 0)
			{
				if (_clickIndex == 1 || _clickIndex == 2)
					_clickBridsCount[_clickIndex - 1] = true;
				// With no half item clicked the raw count shows; with one it shows (nowCount-1).5,
				// so nowCount 3 and setCount 5 give 2.5/4; with both it shows nowCount-1.
				if (GetClickIndexCount() == 0)
				{
					return HCUtils.AddRichColor(nowCount + "/" + (setCount - 1), "8C1111");
				}
				else if (GetClickIndexCount() == 1)
				{
					return HCUtils.AddRichColor((nowCount - 1) + ".5/" + (setCount - 1), "8C1111"); ;
				}
				else
				{
					return HCUtils.AddRichColor((nowCount-1) + "/" + (setCount - 1), "8C1111");
				}
			}
			else
			{
				return HCUtils.AddRichColor(nowCount + "/" + (setCount - 1), "8C1111");
			}


		}
		else
		{
			return HCUtils.AddRichColor(nowCount + "/" + (setCount - 1), "8C1111");
		}

	}
	protected override void ClickAchieveItem(int clickItemIndex)
	{
		// Stored first so any count text built during the base call sees this click.
		_clickIndex = clickItemIndex;

		base.ClickAchieveItem(clickItemIndex);
	}

	public override string GetTaskCountInfo(bool isAutoAdd = false)
	{
		if (isShowCount)
		{
			if (_clickIndex >= 0)
			{
				// Same rule as GetChatStr, so both texts agree.
				if (_clickIndex == 1 || _clickIndex == 2)
					_clickBridsCount[_clickIndex - 1] = true;
				if (GetClickIndexCount() == 0)
				{
					return nowCount + "/" + (setCount - 1);
				}
				else if (GetClickIndexCount() == 1)
				{
					return (nowCount - 1) + ".5/" + (setCount - 1); ;
				}
				else
				{
					return (nowCount - 1) + "/" + (setCount - 1);
				}
			}
			else
			{
				return nowCount + "/" + (setCount - 1);
			}


		}
		else
		{
			return nowCount + "/" + (setCount - 1);
		}
	}
}
