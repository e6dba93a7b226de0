/*
 * Adds a sliding cover to the door element: a click raises it, Z_BtnClick_MoveDown lowers it, and
 * it starts raised with the element unclickable once completion flag 10 reads true.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 限定美图
/// </summary>
public class AT_OpenXDMT_WELVORIO : AT_OpenXinChunDoor_WELVORIO
{
	public Transform trans_Zhedang;


	public override void Awake()
	{
		base.Awake();
		this.element.AddL_ClickAction(new Action(this.MoveUp));
		this.trans_Zhedang.transform.localPosition = Vector3.zero;
	}

	private void Start()
	{
		// Waits 0.2 s after start before reading the completion flags.
		HCUtils.TimeTween(0.2f, null, delegate()
		{
			if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
			{
				this.trans_Zhedang.transform.localPosition = new Vector3(0f, 0.25f, 0f);
				base.GetComponent<ElementContent>().SetBoxState(false);
			}
		});
	}


	private void MoveUp()
	{
		this.trans_Zhedang.transform.DOLocalMoveY(0.25f, 1.5f, false);
	}


	public void Z_BtnClick_MoveDown()
	{
		this.trans_Zhedang.transform.DOLocalMoveY(0f, 2f, false);
	}
}
