using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开启大门
/// </summary>
public class AT_Task1_OpenDoor_WELVORIO : MonoBehaviour
{
	public int gameID;
	public Sprite sprite_Open;
	private ElementContent element;
	private bool isGameover;
	private int clickCount;


	private void Awake()
	{
		this.element = GetComponent<ElementContent>();
		this.element.SetL_ClickAction(new Action(this.Click));
	}

	// Token: 0x060030DF RID: 12511 RVA: 0x0011EA44 File Offset: 0x0011CE44
	public void GameOver()
	{
		this.isGameover = true;
	}

	// Token: 0x060030E1 RID: 12513 RVA: 0x0011EA94 File Offset: 0x0011CE94
	private void Click()
	{
		// First click only swaps in the open-door sprite; later clicks open the game until
		// GameOver is called.
		this.clickCount++;
		if (this.clickCount == 1)
		{
			this.element.SprteR.sprite = this.sprite_Open;
			return;
		}
		if (!this.isGameover)
		{
			MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(this.gameID);
		}
	}
}
