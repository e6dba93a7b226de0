/*
 * Runs a three-step find chain: element 0 gives a hint pointing to element 1, element 1 unlocks
 * element 2, and clicking element 2 completes the task and shows obj_bangzi. Element 2 stays
 * hidden until the task starts. The original chat lines of elements 0 and 1 are saved so that
 * completion or timeout can restore them.
 */
using UnityEngine;


public class AT_Task3_JYC_WELVORIO : AT_IssueTask
{
	public GameObject obj_bangzi;
    private string[] valueStr = new string[]{ "狼牙棒已经被黄鼠狼抢走了。", "狼牙棒？哦我看没用给扔了，好像被哪个人类捡到自己家去了" };
    private string[] setStr = new string[] { "", "" };
    /// <summary>
    /// Records which chain steps are done, so repeated or out-of-order clicks do nothing.
    /// </summary>
    private bool[] isClick = new bool[2];

	// Token: 0x06003175 RID: 12661 RVA: 0x00003A2D File Offset: 0x00001E2D
	public override void Awake()
	{
		base.Awake();
		// Hidden so the final element cannot be clicked before the task begins.
		HCUtils.Hide(this.ATelements[2].gameObject);
	}

	// Token: 0x06003176 RID: 12662 RVA: 0x00120B9D File Offset: 0x0011EF9D
	public override void InitTask()
	{
		base.InitTask();
		HCUtils.Show(this.ATelements[2].gameObject);
		HCUtils.Hide(this.obj_bangzi);
	}

	// Token: 0x06003177 RID: 12663 RVA: 0x00120BCC File Offset: 0x0011EFCC
	protected override void InitATItem()
	{
		// Replaces the base set-up: every element moves forward to z -4 and becomes clickable.
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			HCUtils.SetLocalPositionZ(this.ATelements[i].transform, -4f);
			this.ATelements[i].ElementContent.SetBoxState(true);
		}
		// Configured texts 500..501 replace the built-in hint lines; entries 0 and 1 go to
		// elements 0 and 1.
		this.valueStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(500, 501).Item1;
		this.setStr[0] = this.ATelements[0].chatStr;
		this.setStr[1] = this.ATelements[1].chatStr;
		this.ATelements[0].Init_Chat(1, true, this.valueStr[0]);
		this.ATelements[0].isShowTipsEffect = true;
		MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(this.achievementID);
		this.ATelements[0].ElementContent.AddL_ClickAction(delegate ()
		{
			this.ClickAchieveItem(0);
		});
	}

	// Token: 0x06003178 RID: 12664 RVA: 0x00120D08 File Offset: 0x0011F108
	protected override void ClickAchieveItem(int clickItemIndex)
	{
		if (clickItemIndex == 0 && !this.isClick[0])
		{
			this.ATelements[1].isShowTipsEffect = true;
			this.ATelements[0].isShowTipsEffect = false;
			MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(this.achievementID);
			this.ATelements[1].Init_Chat(1, true, this.valueStr[1]);
			this.ATelements[1].ElementContent.AddL_ClickAction(delegate ()
			{
				this.ClickAchieveItem(1);
			});
			this.isClick[0] = true;
			return;
		}
		// Step two needs step one done, so clicking element 1 first does nothing.
		if (clickItemIndex == 1 && this.isClick[0] && !this.isClick[1])
		{
			this.ATelements[1].isShowTipsEffect = false;
			this.ATelements[2].isShowTipsEffect = true;
			MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(this.achievementID);
			// The handler is set, not added, so element 2's click only finishes the chain.
			this.ATelements[2].ElementContent.SetL_ClickAction(delegate ()
			{
				this.ATelements[2].ElementContent.SetBoxState(false);
				this.ATelements[2].TaskMoveUp(Vector3.zero, false, null);
				this.ATelements[2].ShowEffect();
				this.ATelements[2].isShowTipsEffect = false;
				this.CompleteTask(Vector3.zero);
				HCUtils.Show(this.obj_bangzi);
			});
			this.isClick[1] = true;
		}
	}

	// Token: 0x06003179 RID: 12665 RVA: 0x00120E58 File Offset: 0x0011F258
	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
		// Restores the chat lines saved in InitATItem.
		this.ATelements[0].Init_Chat(true, this.setStr[0]);
		this.ATelements[1].Init_Chat(true, this.setStr[1]);
	}

	// Token: 0x0600317B RID: 12667 RVA: 0x00120E98 File Offset: 0x0011F298
	public override void TaskTimeOut()
	{
		base.TaskTimeOut();
		this.ATelements[0].Init_Chat(true, this.setStr[0]);
		this.ATelements[1].Init_Chat(true, this.setStr[1]);
		// On timeout, element 2 also stops taking clicks.
		this.ATelements[2].ElementContent.SetBoxState(false);
	}
}
