/*
 * Fills one handbook souvenir cell from config by absolute ID, dims locked cells, and wires its
 * button to open the souvenir detail popup and close the handbook silently.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandBook_SouItem : LevelChoose_BaseItem
{
	public int souID;

	public bool isSouLock;

	private SouvenirCFG cfg;

	/// <summary>
	/// Finds the image under kuangdi/target on first use and caches it, and calls SetActive(true)
	/// on it whenever it is not active and enabled.
	/// </summary>
	protected override Image Img_Target
	{
		get
		{
			if (img_Target == null)
			{
				img_Target = base.transform.Find("kuangdi/target").GetComponent<Image>();
			}
			if (!img_Target.isActiveAndEnabled)
			{
				img_Target.gameObject.SetActive(true);
			}
			return img_Target;
		}
	}

	public override void Init(Sprite sprite, bool isLock, int id)
	{
		base.Init(sprite, isLock, id);
		souID = id;
		cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[souID];
		isSouLock = isLock;
		Img_Target.color = HCUtils.alpha1Color;
		Txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		Txt_Title.text = cfg.souvenirName;
		// For a VIP player the already-got mark stays shown only on unlocked cells, because the
		// lock branch below hides it again.
		if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
		{
			HCUtils.Show(AlreadyGot_Img);
		}
		if (isSouLock)
		{
			base.transform.SetAsLastSibling();
			Img_Target.color = new Color(0f, 0f, 0f, 0.5f);
			if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
			{
				HCUtils.Hide(AlreadyGot_Img);
			}
		}
	}

	public void InitBtn()
	{
		Btn_Item.onClick.RemoveAllListeners();
		Btn_Item.onClick.AddListener(delegate
		{
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetSouInfoTC_LevelTC().OpenWindow(HCUtils.ConvertToRelativeID(souID, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: true), null);
			// isMute true skips the handbook's click sound on the way out.
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetHandBookTC_LevelTC().Z_BtnCLick_CloseWindow(isMute: true);
		});
	}
}
