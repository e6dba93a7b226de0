/*
 * Shows a detail popup for one specialty of the current level. OpenWindow turns the level-relative
 * ID into an absolute one to read the name and description from config and to log a stats event,
 * then sets the sprite and fonts and plays an opening animation. The animation's completion
 * callback sets isCanClose, which the backdrop close path checks, while the button close path
 * closes at once. Both paths hide the panel and backdrop and invoke the callback passed to
 * OpenWindow.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectInfoTC_Level : MonoBehaviour
{
	private int nowSpecialID = -1;

	public GameObject main;

	public GameObject zhezhao;

	public CanvasGroup canvansGroup;

	public GameObject obj_Close;

	public Transform trans_ImgContent;

	public Image img_Sou_Normal;

	public Text txt_Title;

	public Text txt_SpeDes;

	public ScrollRect scroll_SpecialDes;

	private Action callBack;

	/// <summary>
	/// Set only when the opening fade ends, and checked by the backdrop close path.
	/// </summary>
	private bool isCanClose;

	public void OpenWindow(int specialID, Action _callBack = null)
	{
		isCanClose = false;
		callBack = _callBack;
		nowSpecialID = specialID;
		// A vertical normalized position of 1 puts the description scroll at its top.
		SetScrollPos(1f);
		SpecialtyCFG specialtyCFG = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[HCUtils.ConvertToAbsoluteID(specialID, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: false)];
		MonoSingleton<StatisticsMgr>.Instance.SetEvent("tc_xq_n_level", HCUtils.ConvertToAbsoluteID(specialID, MonoSingleton<LevelSceneMananger>.Instance.levelID, isSouvenir: false).ToString());
		img_Sou_Normal.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(specialID);
		txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		txt_SpeDes.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		txt_Title.text = specialtyCFG.specialtyName;
		txt_SpeDes.text = specialtyCFG.specialtyDescription;
		OpenAni();
	}

	private void OpenAni()
	{
		trans_ImgContent.transform.localScale = Vector3.zero;
		HCUtils.Hide(obj_Close);
		main.transform.localScale = Vector3.one * 0.65f;
		canvansGroup.alpha = 0f;
		canvansGroup.interactable = false;
		HCUtils.Show(main);
		HCUtils.Show(zhezhao);
		main.transform.DOScale(1f, 0.3f);
		// Once the 0.35 second fade ends, the image pops from zero scale to full size, input is
		// enabled and the close button appears.
		canvansGroup.DOFade(1f, 0.35f).OnComplete(delegate
		{
			trans_ImgContent.transform.DOScale(1f, 0.15f);
			canvansGroup.interactable = true;
			HCUtils.Show(obj_Close);
			isCanClose = true;
		});
	}

	public void Z_BtnClick_CLoseWindow()
	{
		Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
		HCUtils.Hide(main);
		HCUtils.Hide(zhezhao);
		callBack?.Invoke();
		nowSpecialID = -1;
	}

	public void Z_CLoseWinowWhite()
	{
		// Clearing the flag first means a second tap before the next open does nothing, so the
		// callback fires once.
		if (isCanClose)
		{
			isCanClose = false;
			HCUtils.Hide(main);
			HCUtils.Hide(zhezhao);
			callBack?.Invoke();
			nowSpecialID = -1;
		}
	}

	private void SetScrollPos(float value)
	{
		scroll_SpecialDes.verticalNormalizedPosition = value;
	}
}
