/*
 * Runs a pattern-rotation puzzle. Each child of wall_patterns has three states, and state s of
 * pattern i uses sprite i*3+s and lights the content cells listed in blocks_list[i*3+s]. InitPanel
 * gives each pattern a random start state of 1 or 2, once. TriggerGameStart wires the pattern
 * buttons, and each click advances one state and swaps which cells are lit. The puzzle is solved
 * when every pattern is at state 0; the ad-backed skip button forces that layout, and both paths
 * complete the linked task.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x0200080D RID: 2061
public class TC_Game3_HeTu_MELSATOR : BaseGamePanel
{
	// Token: 0x06002A9C RID: 10908 RVA: 0x001013EC File Offset: 0x000FF7EC
	public override void InitPanel()
	{
		// 已经触发游戏,重新弹窗
		if (taskComp != null)
		{
			// When the panel reopens after the task was triggered, the skip button shows again
			// even though set-up already ran.
			HCUtils.Show(skip_btn);
		}
		if (isInit)
		{
			return;
		}
		this.isInit = true;
		for (int i = 0; i < this.wall_patterns.childCount; i++)
		{
			// Range(1, 3) on ints gives 1 or 2, so no pattern starts in the solved state 0.
			int idx = UnityEngine.Random.Range(1, 3);
			pattern_idxs.Add(idx);
			this.wall_patterns.GetChild(i).GetComponent<Image>().sprite = this.sprites[i * 3 + idx];
			List<int> blocks = this.blocks_list[i * 3 + idx];
			for (int j = 0; j < blocks.Count; j++)
			{
				this.content.GetChild(blocks[j]).GetComponent<Game3_Block_Item_MELSATOR>().ControlShow(true, i);
			}
		}
	}



	public Transform wall_patterns;


	public List<Sprite> sprites;


	public Transform content;


	public Transform skip_btn;


	private AT_Issue_HT_MELSATOR taskComp;


	/// <summary>
	/// Set on a solve or a skip; after that, pattern clicks change nothing.
	/// </summary>
	private bool isOver;


	/// <summary>
	/// Twelve lists, three per pattern, of content child indices; the largest index is 80, so
	/// content needs at least 81 children.
	/// </summary>
	public List<List<int>> blocks_list = new ()
	{
		new List<int>
			{
				1, 2, 3, 4, 5, 6, 7, 16, 24, 32,
				40, 48, 56, 64, 73, 74, 75, 76, 77, 78, 79
			},
			new List<int>
			{
				10, 11, 12, 13, 14, 15, 16, 17, 19, 26,
				28, 35, 37, 44, 46, 53, 55, 62, 64, 71, 80
			},
			new List<int>
			{
				0, 1, 2, 3, 4, 5, 6, 7, 8, 16,
				24, 32, 40, 48, 56, 64, 72, 73, 74, 75, 76, 77,
				78, 79, 80
			},
			new List<int>
			{
				9, 12, 14, 18, 21, 23, 27, 30, 36, 39,
				45, 54, 57, 63, 65, 66, 67, 68, 69, 70
			},
			new List<int>
			{
				27, 28, 29, 30, 31, 32, 33, 34, 71, 72,
				73, 74, 75, 76, 77, 78, 79, 80
			},
			new List<int>
			{
				0, 9, 13, 18, 22, 27, 31, 36, 40, 45,
				49, 54, 58, 63, 64, 65, 66, 67, 68, 69, 70, 71,
				72
			},
			new List<int>
			{
				0, 8, 11, 17, 20, 26, 29, 35, 37, 38, 41, 44,
				46, 47, 50, 53, 55, 59, 62, 71, 72, 80
			},
			new List<int>
			{
				1, 12, 17, 21, 26, 30, 32, 35, 39, 41, 42, 44,
				48, 50, 51, 53, 56, 59, 60, 62, 68, 71, 73, 80
			},
			new List<int>
			{
				7, 11, 16, 20, 25, 29, 33, 34, 37, 38, 42, 43,
				46, 47, 51, 52, 55, 56, 60, 61, 65, 70, 79
			},
			new List<int>
			{
				10, 13, 15, 19, 22, 25, 28, 31, 33, 34, 42, 43,
				49, 51, 52, 58, 60, 61
			},
			new List<int>
			{
				20, 24, 29, 33, 38, 42, 47, 51, 56, 57, 58, 59,
				60
			},
			new List<int>
			{
				15, 16, 23, 25, 31, 34, 39, 43, 47, 52, 55, 61,
				63, 64, 65, 66, 67, 68, 69, 70
			}
	};


	private List<int> pattern_idxs = new List<int>();


	/// <summary>
	/// Cleared on finish, so the panel cannot close while the success window leads to completion.
	/// </summary>
	[HideInInspector]
	public bool isCanCloseWindow = true;

	public void TriggerGameStart(AT_Issue_HT_MELSATOR comp)
	{
		this.taskComp = comp;
		HCUtils.Show(this.skip_btn);
		for (int i = 0; i < this.wall_patterns.childCount; i++)
		{
			int idx = i;
			Transform item = this.wall_patterns.GetChild(i);
			item.GetComponent<Button>().onClick.AddListener(delegate ()
			{
				if (this.isOver)
				{
					return;
				}
				// States cycle 0→1→2→0; e.g. state 2 becomes 0.
				int num = (this.pattern_idxs[idx] + 1 > 2) ? 0 : (this.pattern_idxs[idx] + 1);
				item.GetComponent<Image>().sprite = this.sprites[idx * 3 + num];
				this.pattern_idxs[idx] = num;
				this.UpdateView(idx);
			});
		}
	}


	// Token: 0x06002A9F RID: 10911 RVA: 0x00101624 File Offset: 0x000FFA24
	private void UpdateView(int idx)
	{
		// Works out the previous state from the new one, wrapping 0 back to 2, so its cells are
		// unlit first; e.g. pattern 1 going from 2 to 0 hides list 5 and then shows list 3.
		int num = (this.pattern_idxs[idx] - 1 < 0) ? 2 : (this.pattern_idxs[idx] - 1);
		List<int> list = this.blocks_list[idx * 3 + num];
		for (int i = 0; i < list.Count; i++)
		{
			this.content.GetChild(list[i]).GetComponent<Game3_Block_Item_MELSATOR>().ControlShow(false, idx);
		}
		list = this.blocks_list[idx * 3 + this.pattern_idxs[idx]];
		for (int j = 0; j < list.Count; j++)
		{
			this.content.GetChild(list[j]).GetComponent<Game3_Block_Item_MELSATOR>().ControlShow(true, idx);
		}
		this.CheckResult();
	}

	// Token: 0x06002AA1 RID: 10913 RVA: 0x00101788 File Offset: 0x000FFB88
	private void CheckResult()
	{
		for (int i = 0; i < this.pattern_idxs.Count; i++)
		{
			// Any pattern not at state 0 means the puzzle is unsolved.
			if (this.pattern_idxs[i] != 0)
			{
				return;
			}
		}
		HCUtils.Hide(this.skip_btn);
		this.isOver = true;
		this.isCanCloseWindow = false;
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate
		{
			this.taskComp.CompleteTask(Vector3.zero);
		}, -1);
	}

	public override void CloseWindow()
	{
		if (!isCanCloseWindow)
		{
			return;
		}
		HCUtils.Hide(skip_btn);
		base.CloseWindow();
	}


	// Token: 0x06002AA4 RID: 10916 RVA: 0x00101902 File Offset: 0x000FFD02
	public void OnClickSkipButton()
	{
		// PlayAD reports to SeeAdCallBack; the id is built from the task's achievement and the
		// current level.
		MonoSingleton<ADMgr>.Instance.PlayAD(new Action<bool>(this.SeeAdCallBack), 10, HCUtils.ConvertToAbsoluteID(this.taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
	}


	// Token: 0x06002AA5 RID: 10917 RVA: 0x00101938 File Offset: 0x000FFD38
	private void SeeAdCallBack(bool f)
	{
		// A false result leaves the puzzle untouched.
		if (!f)
		{
			return;
		}
		this.isOver = true;
		for (int i = 0; i < this.content.childCount; i++)
		{
			// Clears every cell first, then lights only the state-0 lists, which is the solved
			// layout.
			this.content.GetChild(i).GetComponent<Game3_Block_Item_MELSATOR>().ClearState();
		}
		for (int i = 0; i < this.pattern_idxs.Count; i++)
		{
			this.pattern_idxs[i] = 0;
			List<int> list = this.blocks_list[i * 3];
			for (int j = 0; j < list.Count; j++)
			{
				this.content.GetChild(list[j]).GetComponent<Game3_Block_Item_MELSATOR>().ControlShow(true, i);
			}
		}
		this.isCanCloseWindow = false;
		HCUtils.Hide(this.skip_btn.gameObject);
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate ()
		{
			this.taskComp.CompleteTask(Vector3.zero);
		}, this.taskComp.achievementID);
	}
}
