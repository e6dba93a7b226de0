/*
 * Runs a collection task whose chat text tracks three counters. On acceptance it loads configured
 * text into info, and SetStr builds triggerChatStr from info and the duixia, baoyu and haishen
 * counts. Each collected item raises one counter through SetTaskInfo, rebuilds and wraps the text,
 * and refreshes the chat. The task completes once nowCount reaches a non-zero setCount.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_LFYZS_SD : AT_IssueTask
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
			// This must run before SetStr, which reads info[0] to info[3], so the configured
			// result replaces the four built-in fragments.
			this.info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2308, 2311).Item1;
			this.TriggerTask();
			this.triggerEle.TriggerGame();
			this.SetStr();
			this.chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
			this.chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr, this.GetChatStr(), delegate()
			{
				this.isChatAni = false;
			}, false, ChatOffset.left);
			this.InitATItem();
			return;
		}
		this.FailToCLick();
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		this.ATelements[clickItemIndex].ElementContent.SetBoxState(false);
		this.AddTaskInfo();
		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false));
		// The counter must change before SetStr rebuilds the text that FlashChatStr then shows.
		this.SetTaskInfo(clickItemIndex);
		this.SetStr();
		this.chatModel.FlashChatStr(this.triggerChatStr, this.GetChatStr(), false);
		this.ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
		if (this.isEleShowEffect)
		{
			this.ATelements[clickItemIndex].ShowEffect();
		}
		if (this.nowCount == this.setCount && this.setCount != 0)
		{
			this.CompleteTask(this.ATelements[clickItemIndex].ChatPos.position);
		}
	}

	/// <summary>
	/// Maps an item index to a counter, matching the totals 3, 2 and 2 in SetStr: 0–2 go to duixia,
	/// 3–4 to baoyu and 5–6 to haishen, and 7 or above changes nothing. For example, index 4 adds
	/// one to baoyu.
	/// </summary>
	private void SetTaskInfo(int index)
	{
		if (index < 3)
		{
			this.duixia++;
			return;
		}
		if (index < 5)
		{
			this.baoyu++;
			return;
		}
		if (index < 7)
		{
			this.haishen++;
		}
	}

	private void SetStr()
	{
		string duixiaStr = HCUtils.AddRichColor(this.duixia + "/" + 3, "8C1111");
		string baoyuStr = HCUtils.AddRichColor(this.baoyu + "/" + 2, "8C1111");
		string haishenStr = HCUtils.AddRichColor(this.haishen + "/" + 2, "8C1111");
		this.triggerChatStr = this.info[0] + duixiaStr + this.info[1] + baoyuStr + this.info[2] + haishenStr + this.info[3];
		this.triggerChatStr = this.StrCutLine(this.triggerChatStr);
	}

	private string StrCutLine(string _headStr)
	{
		// The brackets make this a regex character class, so it matches any one character from
		// that set, not the whole tag. Matched characters are still appended but are not counted.
		string charParten = "[<color=\"#8C1111/>]";
		int count = 0;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < _headStr.Length; i++)
		{
			sb.Append(_headStr[i]);
			if (!Regex.IsMatch(_headStr[i].ToString(), charParten))
			{
				count++;
				// When the count reaches 8 a newline is appended and counting restarts, so a break
				// falls after every eight counted characters.
				if (count != 0 && count % 8 == 0 && count != _headStr.Length - 1)
				{
					count = 0;
					sb.Append("\n");
				}
			}
		}
		return sb.ToString();
	}

	private string[] info = new string[]
	{
		"来山东一定要吃海鲜啊！对虾",
		"，扇贝",
		"，海参",
		"。"
	};

	private int duixia;

	private int baoyu;

	private int haishen;
}
