using UnityEngine;


/// <summary>
/// 不灵瓜 任务13
/// </summary>
public class AT_Task13_BLG_WELVORIO : AT_IssueTask
{
	
	public GameObject obj_xiaohuoche;

	// Token: 0x060032A8 RID: 12968 RVA: 0x00121C08 File Offset: 0x00120008
	public override void InitTask()
	{
		base.InitTask();
		HCUtils.Hide(this.obj_xiaohuoche);
	}

	// Token: 0x060032A9 RID: 12969 RVA: 0x00121C1B File Offset: 0x0012001B
	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
		HCUtils.Show(this.obj_xiaohuoche);
	}

	public void CloseTrigger()
	{
		// triggerEle must be assigned before this, or the call throws.
		this.triggerEle.ElementContent.SetBoxState(false);
		this.triggerEle.TaskIconElement.SetBoxState(false);
	}

	public void OpenTrigger()
	{
		this.triggerEle.ElementContent.SetBoxState(true);
		this.triggerEle.TaskIconElement.SetBoxState(true);
	}
}
