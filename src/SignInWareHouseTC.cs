/*
 * Shows the specialties gathered in a level as sprite-and-count cells, with a choice to go home or
 * watch an ad. A successful ad opens the success popup and forcibly stores the kept IDs and counts
 * in the save's warehouse.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SignInWareHouseTC : MonoBehaviour
{
	public List<SignInWareHouseItem> items = new List<SignInWareHouseItem>();

	private List<int> resultID = new List<int>();

	private List<int> resultCount = new List<int>();

	public GameObject main;

	public GameObject zhezhao;

	public SignInSucTC sucTC;

	private int levelID;

	public void OpenWindow(List<int> index, List<int> count)
	{
		levelID = MonoSingleton<LevelSceneMananger>.Instance.levelID;
		// All cells are hidden first so only the first index.Count cells show; index must be no
		// longer than items, and count at least as long as index.
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Hide();
		}
		// The same list goes here before the sprite lookups and to ConvertToAbsoluteID after them,
		// and resultID holds a reference to it.
		HCUtils.ConvertToRelativeID(index, levelID, isSouvenir: false);
		resultID = index;
		resultCount = count;
		for (int j = 0; j < index.Count; j++)
		{
			items[j].Show(MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(index[j]), count[j]);
		}
		HCUtils.Show(main);
		HCUtils.Show(zhezhao);
		main.transform.localScale = Vector3.zero;
		main.transform.DOScale(1f, 0.2f).OnComplete(delegate
		{
		});
		HCUtils.ConvertToAbsoluteID(index, levelID, isSouvenir: false);
	}

	public void CloseWindow()
	{
		MonoSingleton<LevelSceneMananger>.Instance.BackHome();
		MonoSingleton<StatisticsMgr>.Instance.SetEvent("ditu_fqsr", MonoSingleton<LevelSceneMananger>.Instance.levelID.ToString());
	}

	public void Z_Btnclick_ClickAD()
	{
		Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
		MonoSingleton<ADMgr>.Instance.PlayAD(AdResult, 6, MonoSingleton<LevelSceneMananger>.Instance.levelID);
	}

	private void AdResult(bool f)
	{
		if (f)
		{
			MonoSingleton<StatisticsMgr>.Instance.SetEvent("sairu_youxi", MonoSingleton<LevelSceneMananger>.Instance.levelID.ToString());
			sucTC.Z_BtnClick_OpenWindow();
			MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.ForciblyStuffIn(resultID, resultCount);
		}
	}
}
