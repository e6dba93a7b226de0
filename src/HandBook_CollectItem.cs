/*
 * Fills one handbook specialty cell from config by absolute ID and wires its button to open the
 * specialty detail popup, with the ID turned back into a level-relative one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandBook_CollectItem : LevelChoose_BaseItem
{
	public int collectID;

	private SpecialtyCFG cfg;

	private bool isLockSpe;

	public override void Init(Sprite sprite, bool isLock, int id)
	{
		base.Init(sprite, isLock, id);
		collectID = id;
		cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[collectID];
		Txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		Txt_Title.text = cfg.specialtyName;
		isLockSpe = isLock;
		Img_Target.color = HCUtils.alpha1Color;
		if (isLock)
		{
			// A locked cell moves to the end of its parent's children and is tinted
			// half-transparent black.
			base.transform.SetAsLastSibling();
			Img_Target.color = new Color(0f, 0f, 0f, 0.5f);
		}
	}

	public void InitBtn()
	{
		Btn_Item.onClick.RemoveAllListeners();
		Btn_Item.onClick.AddListener(delegate
		{
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetCollectInfoTC_LevelTC().OpenWindow(HCUtils.ConvertToRelativeID(collectID, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: false));
		});
	}
}
