using UnityEngine;


public class AT_Task2_ZKMB_WELVORIO : AT_IssueTask
{
	public GameObject[] obj_Weiba;

	// Token: 0x0600316B RID: 12651 RVA: 0x001209D4 File Offset: 0x0011EDD4
	public override void InitTask()
	{
		base.InitTask();
		for (int i = 0; i < this.obj_Weiba.Length; i++)
		{
			HCUtils.Hide(this.obj_Weiba[i]);
		}
	}

	// Token: 0x0600316D RID: 12653 RVA: 0x00120A14 File Offset: 0x0011EE14
	protected override void ClickAchieveItem(int clickItemIndex)
	{
		base.ClickAchieveItem(clickItemIndex);
		// nowCount is one-based, so after the base counts the click, item n shows tail n - 1.
		HCUtils.Show(this.obj_Weiba[this.nowCount - 1]);
	}
}
