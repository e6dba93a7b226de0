using UnityEngine;


/// <summary>
/// 八摸猪衣帖  人物图片
/// </summary>
public class AT_Task4_BMZCYT_WELVORIO : AT_IssueTask
{
	public SpriteRenderer render;

	public Sprite sprite_man;

	public Sprite sprite_null;

	// Token: 0x0600317F RID: 12671 RVA: 0x00120E1B File Offset: 0x0011F21B
	public override void Awake()
	{
		base.Awake();
		// The portrait shows before the task, is blanked while it runs and returns on completion.
		this.render.sprite = this.sprite_man;
	}

	// Token: 0x06003180 RID: 12672 RVA: 0x00120F15 File Offset: 0x0011F315
	public override void InitTask()
	{
		base.InitTask();
		this.render.sprite = this.sprite_null;
	}

	// Token: 0x06003181 RID: 12673 RVA: 0x00120F2E File Offset: 0x0011F32E
	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
		this.render.sprite = this.sprite_man;
	}
}
