/*
 * Builds the level handbook panel. The map name, a footer with the level's unlock threshold, and
 * the specialty items are filled in once, while souvenir items are refreshed on every open so
 * their lock state follows achievement completion. Each item gets a sprite by its list index and
 * an absolute ID made from that index and the level ID.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HandBookTC_Level : MonoBehaviour
{
	[InspectorAddTileAndStyle("特产Item", "")]
	public List<HandBook_CollectItem> specialItem = new List<HandBook_CollectItem>();

	[InspectorAddTileAndStyle("纪念品Item", "")]
	public List<HandBook_SouItem> souvenirItem = new List<HandBook_SouItem>();

	private string[] info = new string[2] { "收集", "个纪念品可招人代购" };

	public GameObject main;

	public GameObject zhezhao;

	public Text txt_Title;

	public Text txt_FootInfo;

	/// <summary>
	/// Limits Init to its first call, so later opens reuse the text and specialty items.
	/// </summary>
	private bool isInit;

	public void OpenWindow()
	{
		main.transform.localScale = Vector3.one;
		Init();
		InitSouvenir();
		HCUtils.Show(main);
		HCUtils.Show(zhezhao);
	}

	private void Init()
	{
		if (!isInit)
		{
			isInit = true;
			MapCFG mapCFG = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>()._mapCfgs[MonoSingleton<LevelSceneMananger>.Instance.levelID];
			var dynamicText = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20051, 20052);
			info = dynamicText.Item1;
			txt_FootInfo.font = dynamicText.Item2;
			txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
			// The threshold sits between the two localized parts: a threshold of 5 gives info[0] +
			// "5" + info[1].
			txt_FootInfo.text = info[0] + mapCFG._unlockThreshold + info[1];
			txt_Title.font = txt_FootInfo.font;
			txt_Title.text = mapCFG._mapName;
			for (int i = 0; i < specialItem.Count; i++)
			{
				// Specialty items are passed isLock false, so none is shown dimmed.
				specialItem[i].Init(MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(i), isLock: false, HCUtils.ConvertToAbsoluteID(i, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: false));
				specialItem[i].InitBtn();
			}
		}
	}

	private void InitSouvenir()
	{
		for (int i = 0; i < souvenirItem.Count; i++)
		{
			// A souvenir is locked while its achievement is not complete.
			souvenirItem[i].Init(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(i), !MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveIsComplete(i), HCUtils.ConvertToAbsoluteID(i, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: true));
			souvenirItem[i].InitBtn();
		}
		HCUtils.DLog("初始化纪念品");
	}

	public void Z_BtnCLick_CloseWindow(bool isMute)
	{
		if (!isMute)
		{
			Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
		}
		HCUtils.Hide(main);
		HCUtils.Hide(zhezhao);
	}

	/// <summary>
	/// Hides the backdrop at once but keeps main visible while it shrinks to zero over half a
	/// second.
	/// </summary>
	public void CloseWindow()
	{
		HCUtils.Hide(zhezhao);
		main.transform.DOScale(0f, 0.5f).OnComplete(delegate
		{
			HCUtils.Hide(main);
		});
	}
}
