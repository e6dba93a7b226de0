using UnityEngine;

/// <summary>
/// 新春名图
/// </summary>
public class AT_Task10_XDMT_WELVORIO : AT_TaskBase
{
	// Token: 0x0600329A RID: 12954 RVA: 0x00124CFB File Offset: 0x001230FB
	protected override void InitATItem()
	{
		// Hides the reward by scaling it to zero.
		this.finishElement.ElementContent.transform.localScale = Vector3.zero;
	}
}
