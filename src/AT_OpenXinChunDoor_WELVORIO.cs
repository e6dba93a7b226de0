/*
 * Opens game panel gameID on click; with isOnlyOpenOnce the first click replaces the handler with
 * a fixed tips window, so later clicks show only that window.
 */
using System;
using UnityEngine;

/// <summary>
/// 新春得名图 打开弹窗
/// </summary>
public class AT_OpenXinChunDoor_WELVORIO : MonoBehaviour
{
	public int gameID = 1;
	public bool isOnlyOpenOnce;
	protected ElementContent element;

	public virtual void Awake()
	{
		element = GetComponent<ElementContent>();
		element.AddL_ClickAction(new Action(delegate()
		{
			if (isOnlyOpenOnce)
			{
				element.SetL_ClickAction(delegate()
				{
					MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(20027, false);
				});
			}
			MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(gameID);
		}));
	}
}
