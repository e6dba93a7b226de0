using UnityEngine;


/// <summary>
/// 符纸加蓝
/// </summary>
public class AT_Task5_FZJZ_WELVORIO : AT_TaskBase
{
	// Token: 0x06003272 RID: 12914 RVA: 0x00124CFB File Offset: 0x001230FB
	protected override void InitATItem()
	{
		// Hides the reward by scaling it to zero.
		this.finishElement.ElementContent.transform.localScale = Vector3.zero;
	}
}
