/*
 * Runs a toggle puzzle over eight switches. Each Z_Click handler flips one stateIndex entry
 * between 0 and 1, slides that switch's image, and swaps which line and limb images are visible
 * for the switch and its paired neighbour. Blue and green switches share blueLines and arms,
 * yellow and red share yellowLines and legs, and green and red each also have their own two-state
 * line. Every click ends in CheckResult, which wins only for one exact pattern and then locks the
 * switches and completes the task.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.UI;

public class TC_Game6_JMMO_NX : BaseGamePanel
{
	public void Z_ClickBlue(int index)
	{
		// Hides the whole arm group first, so that only the pose shown below stays visible.
		if (index == 0)
		{
			for (int i = 0; i < 4; i++)
			{
				HCUtils.Hide(this.arms[i]);
			}
		}
		else
		{
			for (int j = 4; j < this.arms.Length; j++)
			{
				HCUtils.Hide(this.arms[j]);
			}
		}
		if (this.stateIndex[index] == 0)
		{
			// Raycasts stay off during the 0.2 s slide and come back in OnComplete, so a second
			// tap cannot start another slide halfway through.
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, -40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			// The visible blue line and arm entry is index + own state + 2 × neighbour state. For
			// index 0, turning on with stateIndex[1] = 0 moves from entry 0 to 1, and with
			// stateIndex[1] = 1 it moves from 2 to 3.
			if (this.stateIndex[index + 1] == 0)
			{
				HCUtils.Hide(this.blueLines[index]);
				HCUtils.Show(this.blueLines[1 + index]);
				HCUtils.Hide(this.arms[index]);
				HCUtils.Show(this.arms[1 + index]);
			}
			else
			{
				HCUtils.Hide(this.blueLines[index + 2]);
				HCUtils.Show(this.blueLines[3 + index]);
				HCUtils.Hide(this.arms[index + 2]);
				HCUtils.Show(this.arms[3 + index]);
			}
			this.stateIndex[index] = 1;
		}
		else if (this.stateIndex[index] == 1)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, 40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			if (this.stateIndex[index + 1] == 0)
			{
				HCUtils.Show(this.blueLines[index]);
				HCUtils.Hide(this.blueLines[1 + index]);
				HCUtils.Show(this.arms[index]);
				HCUtils.Hide(this.arms[1 + index]);
			}
			else
			{
				HCUtils.Show(this.blueLines[index + 2]);
				HCUtils.Hide(this.blueLines[3 + index]);
				HCUtils.Show(this.arms[index + 2]);
				HCUtils.Hide(this.arms[3 + index]);
			}
			this.stateIndex[index] = 0;
		}
		this.CheckResult();
	}

	public void Z_ClickGreen(int index)
	{
		if (index == 1)
		{
			for (int i = 0; i < 4; i++)
			{
				HCUtils.Hide(this.arms[i]);
			}
		}
		else
		{
			for (int j = 4; j < this.arms.Length; j++)
			{
				HCUtils.Hide(this.arms[j]);
			}
		}
		if (this.stateIndex[index] == 0)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, -40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			// Green's own line uses greenLines[0] for off and greenLines[1] for on when index is
			// 1; other indexes use greenLines[index - 3] and [index - 2].
			if (index == 1)
			{
				HCUtils.Hide(this.greenLines[index - 1]);
				HCUtils.Show(this.greenLines[1 + index - 1]);
			}
			else
			{
				HCUtils.Hide(this.greenLines[index - 3]);
				HCUtils.Show(this.greenLines[index - 2]);
			}
			// Green changes the shared blue entry as the doubled bit. For index 1, turning on
			// moves blueLines and arms from 0 to 2 when stateIndex[0] = 0, and from 1 to 3 when
			// stateIndex[0] = 1.
			if (this.stateIndex[index - 1] == 0)
			{
				HCUtils.Hide(this.blueLines[index - 1]);
				HCUtils.Show(this.blueLines[index + 1]);
				HCUtils.Hide(this.arms[index - 1]);
				HCUtils.Show(this.arms[index + 1]);
			}
			else
			{
				HCUtils.Hide(this.blueLines[index]);
				HCUtils.Show(this.blueLines[index + 2]);
				HCUtils.Hide(this.arms[index]);
				HCUtils.Show(this.arms[index + 2]);
			}
			this.stateIndex[index] = 1;
		}
		else if (this.stateIndex[index] == 1)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, 40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			if (index == 1)
			{
				HCUtils.Show(this.greenLines[index - 1]);
				HCUtils.Hide(this.greenLines[1 + index - 1]);
			}
			else
			{
				HCUtils.Show(this.greenLines[index - 3]);
				HCUtils.Hide(this.greenLines[index - 2]);
			}
			if (this.stateIndex[index - 1] == 0)
			{
				HCUtils.Show(this.blueLines[index - 1]);
				HCUtils.Hide(this.blueLines[index + 1]);
				HCUtils.Show(this.arms[index - 1]);
				HCUtils.Hide(this.arms[index + 1]);
			}
			else
			{
				HCUtils.Show(this.blueLines[index]);
				HCUtils.Hide(this.blueLines[index + 2]);
				HCUtils.Show(this.arms[index]);
				HCUtils.Hide(this.arms[index + 2]);
			}
			this.stateIndex[index] = 0;
		}
		this.CheckResult();
	}

	public void Z_ClickYellow(int index)
	{
		if (index == 2)
		{
			for (int i = 0; i < 4; i++)
			{
				HCUtils.Hide(this.legs[i]);
			}
		}
		else
		{
			for (int j = 4; j < this.legs.Length; j++)
			{
				HCUtils.Hide(this.legs[j]);
			}
		}
		if (this.stateIndex[index] == 0)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, -40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			// Uses the same encoding on yellowLines and legs, offset by 2. For index 2 the visible
			// entry is stateIndex[2] + 2 × stateIndex[3], so turning on with red off moves from 0
			// to 1.
			if (this.stateIndex[index + 1] == 0)
			{
				HCUtils.Hide(this.yellowLines[index - 2]);
				HCUtils.Show(this.yellowLines[1 + index - 2]);
				HCUtils.Hide(this.legs[index - 2]);
				HCUtils.Show(this.legs[1 + index - 2]);
			}
			else
			{
				HCUtils.Hide(this.yellowLines[index]);
				HCUtils.Show(this.yellowLines[index + 1]);
				HCUtils.Hide(this.legs[index]);
				HCUtils.Show(this.legs[index + 1]);
			}
			this.stateIndex[index] = 1;
		}
		else if (this.stateIndex[index] == 1)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, 40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			if (this.stateIndex[index + 1] == 0)
			{
				HCUtils.Show(this.yellowLines[index - 2]);
				HCUtils.Hide(this.yellowLines[1 + index - 2]);
				HCUtils.Show(this.legs[index - 2]);
				HCUtils.Hide(this.legs[1 + index - 2]);
			}
			else
			{
				HCUtils.Show(this.yellowLines[index]);
				HCUtils.Hide(this.yellowLines[index + 1]);
				HCUtils.Show(this.legs[index]);
				HCUtils.Hide(this.legs[index + 1]);
			}
			this.stateIndex[index] = 0;
		}
		this.CheckResult();
	}

	public void Z_ClickRed(int index)
	{
		if (index == 3)
		{
			for (int i = 0; i < 4; i++)
			{
				HCUtils.Hide(this.legs[i]);
			}
		}
		else
		{
			for (int j = 4; j < this.legs.Length; j++)
			{
				HCUtils.Hide(this.legs[j]);
			}
		}
		if (this.stateIndex[index] == 0)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, -40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			// Red's own line uses redLines[0] for off and redLines[1] for on when index is 3;
			// other indexes use redLines[index - 5] and [index - 4].
			if (index == 3)
			{
				HCUtils.Hide(this.redLines[index - 3]);
				HCUtils.Show(this.redLines[index - 2]);
			}
			else
			{
				HCUtils.Hide(this.redLines[index - 5]);
				HCUtils.Show(this.redLines[index - 4]);
			}
			// For index 3, turning on moves yellowLines and legs from 0 to 2 when yellow
			// (stateIndex[2]) is off, and from 1 to 3 when yellow is on.
			if (this.stateIndex[index - 1] == 0)
			{
				HCUtils.Hide(this.yellowLines[index - 3]);
				HCUtils.Show(this.yellowLines[index - 1]);
				HCUtils.Hide(this.legs[index - 3]);
				HCUtils.Show(this.legs[index - 1]);
			}
			else
			{
				HCUtils.Hide(this.yellowLines[index - 2]);
				HCUtils.Show(this.yellowLines[index]);
				HCUtils.Hide(this.legs[index - 2]);
				HCUtils.Show(this.legs[index]);
			}
			this.stateIndex[index] = 1;
		}
		else if (this.stateIndex[index] == 1)
		{
			this.xiantouImg[index].raycastTarget = false;
			this.xiantouImg[index].transform.DOBlendableLocalMoveBy(new Vector3(0f, 40f, 0f), 0.2f, false).OnComplete(delegate()
			{
				this.xiantouImg[index].raycastTarget = true;
			});
			if (index == 3)
			{
				HCUtils.Show(this.redLines[index - 3]);
				HCUtils.Hide(this.redLines[index - 2]);
			}
			else
			{
				HCUtils.Show(this.redLines[index - 5]);
				HCUtils.Hide(this.redLines[index - 4]);
			}
			if (this.stateIndex[index - 1] == 0)
			{
				HCUtils.Show(this.yellowLines[index - 3]);
				HCUtils.Hide(this.yellowLines[index - 1]);
				HCUtils.Show(this.legs[index - 3]);
				HCUtils.Hide(this.legs[index - 1]);
			}
			else
			{
				HCUtils.Show(this.yellowLines[index - 2]);
				HCUtils.Hide(this.yellowLines[index]);
				HCUtils.Show(this.legs[index - 2]);
				HCUtils.Hide(this.legs[index]);
			}
			this.stateIndex[index] = 0;
		}
		this.CheckResult();
	}

	/// <summary>
	/// The winning pattern needs stateIndex[0], [1] and [3] set and no other entry set, because the
	/// count of ones must be exactly 3. For example, {1,1,0,1,0,0,0,0} wins, but also setting [2]
	/// makes the count 4 and does not.
	/// </summary>
	private void CheckResult()
	{
		if (this.stateIndex[0] == 1 && this.stateIndex[1] == 1 && this.stateIndex[3] == 1)
		{
			this.oneCount = 0;
			for (int i = 0; i < this.stateIndex.Length; i++)
			{
				if (this.stateIndex[i] == 1)
				{
					this.oneCount++;
				}
			}
			if (this.oneCount == 3)
			{
				for (int j = 0; j < this.xiantouImg.Length; j++)
				{
					// Disables every switch so the solved state cannot change while the success
					// window is up; this needs a Button component on each xiantouImg transform.
					this.xiantouImg[j].transform.GetComponent<Button>().enabled = false;
				}
				MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate()
				{
					// Closing the panel and completing the task both wait for the success window's
					// callback, and the panel closes first.
					this.CloseWindow();
					this.aT_IssueTask_JMMO_NX.CompleteTask(Vector3.zero);
				}, this.aT_IssueTask_JMMO_NX.achievementID);
			}
		}
	}

	public override void OpenGameWindow(Action action)
	{
		base.OpenGameWindow(action);
		// isInOpen is set after the base call, and CloseWindow clears it the same way.
		this.isInOpen = true;
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		this.isInOpen = false;
	}

	/// <summary>
	/// Only locks input; the states and visuals stay as they are.
	/// </summary>
	public void GameOver()
	{
		for (int i = 0; i < this.xiantouImg.Length; i++)
		{
			this.xiantouImg[i].transform.GetComponent<Button>().enabled = false;
		}
	}

	[Space(20f)]
	public AT_IssueTask_JMMO_NX aT_IssueTask_JMMO_NX;

	[Space(20f)]
	public Image[] xiantouImg;

	[Header("右-左线，蓝黄各四种，绿红各两种")]
	public GameObject[] blueLines;

	public GameObject[] greenLines;

	public GameObject[] yellowLines;

	public GameObject[] redLines;

	[Header("肢体动作")]
	public GameObject[] arms;

	public GameObject[] legs;

	/// <summary>
	/// Holds one 0/1 state per switch, indexed like xiantouImg. The handlers act only on 0 or 1,
	/// and CheckResult treats 1 as on.
	/// </summary>
	public int[] stateIndex = new int[8];

	private int oneCount;

	[HideInInspector]
	public bool isInOpen;
}
