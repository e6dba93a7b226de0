/*
 * Plays the reward popup for a gathered souvenir. OpenWindow resets the display, loads localized
 * labels, and builds one DOTween sequence that pops in the backing circle, then grows and
 * endlessly spins the light, then types the reward text. VIP players see an extra amount and the
 * gold typed together; other players see a fixed extra label and then the gold. When the last text
 * finishes, the close image appears and isCanClose is set; CloseWindw acts only after that,
 * killing the sequence, hiding the panel, invoking the stored callback and starting a guide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SouvenirGotTC : MonoBehaviour
{
	private string[] info = new string[2] { "VIP额外奖励：", "金币奖励：" };

	private string[] info1 = new string[2] { "额外奖励", "金币+" };

	public GameObject shadeObj;

	public GameObject mainObj;

	public GameObject showObj;

	public GameObject closeButtonObj;

	public GameObject objImg_Close;

	public Text ewaiVIPText;

	public Text goldText;

	public Text titleText;

	public Image showImage;

	public RectTransform diCircleRTran;

	public RectTransform diLightRTran;

	private bool isCanClose;

	private Action closeCallBack;

	/// <summary>
	/// Killed before each open and on close, which also stops the looping rotation it holds.
	/// </summary>
	private Sequence amSeq;

	private void Start()
	{
		ewaiVIPText.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		goldText.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
		titleText.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
	}

	public void OpenWindow(Sprite sprite, string title, int _getMoney, Action _CloseCallBack)
	{
		isCanClose = false;
		if (amSeq != null)
		{
			amSeq.Kill();
		}
		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ChangeStateImediate(null);
		closeCallBack = _CloseCallBack;
		HCUtils.Hide(showObj);
		HCUtils.Show(shadeObj);
		HCUtils.Show(mainObj);
		info1 = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20048, 20049).Item1;
		info = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30071, 30072).Item1;
		HCUtils.Show(closeButtonObj);
		HCUtils.Hide(objImg_Close);
		showImage.sprite = sprite;
		titleText.text = title;
		ewaiVIPText.text = "";
		goldText.text = "";
		diCircleRTran.localScale = Vector3.zero;
		diLightRTran.localScale = Vector3.zero;
		diLightRTran.localRotation = Quaternion.identity;
		HCUtils.Show(showObj);
		amSeq = DOTween.Sequence();
		amSeq.Insert(0f, diCircleRTran.DOScale(1f, 0.75f).SetEase(Ease.OutBack));
		amSeq.Insert(0.7f, diLightRTran.DOScale(1f, 0.3f));
		// SetLoops(-1) repeats the spin until the sequence is killed.
		amSeq.Insert(0.7f, diLightRTran.DORotate(Vector3.forward * 360f, 1.5f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear));
		if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
		{
			goldText.transform.localPosition = new Vector3(-4.7f, -68.4f, 0f);
			ewaiVIPText.transform.localPosition = new Vector3(-1.7f, -100.85f, 0f);
			// Only BecameVIP grants the 20% extra: 100 gold shows an extra 20, otherwise the extra
			// is 0.
			float vipRate = MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.BecameVIP ? 0.2f : 0f;
			amSeq.Insert(1f, ewaiVIPText.DOText(info[0] + _getMoney * vipRate, 0.8f));
			amSeq.Insert(1f, goldText.DOText(info[1] + _getMoney, 0.8f).OnComplete(delegate
			{
				HCUtils.Show(objImg_Close);
				isCanClose = true;
			}));
		}
		else
		{
			ewaiVIPText.transform.localPosition = new Vector3(-4.7f, -68.4f, 0f);
			goldText.transform.localPosition = new Vector3(-1.7f, -100.85f, 0f);
			// Here the gold text starts from the label's completion callback, outside amSeq, so
			// the two lines type one after the other.
			amSeq.Insert(1f, ewaiVIPText.DOText(info1[0], 0.8f).OnComplete(delegate
			{
				goldText.DOText(info1[1] + _getMoney, 0.8f).OnComplete(delegate
				{
					HCUtils.Show(objImg_Close);
					isCanClose = true;
				});
			}));
		}
	}

	/// <summary>
	/// Keeps the popup hidden until OpenWindow shows it.
	/// </summary>
	public void Awake()
	{
		HCUtils.Hide(mainObj);
	}

	public void CloseWindw()
	{
		if (isCanClose)
		{
			if (amSeq != null)
			{
				amSeq.Kill();
			}
			HCUtils.Hide(mainObj);
			closeCallBack?.Invoke();
			MonoSingleton<LevelSceneMananger>.Instance.StartSCTSGuide();
		}
	}
}
