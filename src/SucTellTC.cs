/*
 * Announces a completed task with a head icon and a scale-in animation. The ID overload records
 * each souvenir ID until CloseWindow, which lets each recorded AT_IssueTask show its reward panel,
 * clears the list, and then shrinks and hides the panel. The sprite overload records nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SucTellTC : MonoBehaviour
{
	/// <summary>
	/// Can hold several IDs if OpenSucWindow(int) runs more than once before a close.
	/// </summary>
	private List<int> souIDList = new List<int>();

	public GameObject main;

	public GameObject zhezhao;

	public Image img_HeadIcon;

	public void OpenSucWindow(int souID)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioLevelATSuc();
		souIDList.Add(souID);
		BaseIDSetHeadIcon(souID);
		HCUtils.Show(zhezhao);
		HCUtils.Show(main);
		main.transform.localScale = Vector3.zero;
		main.transform.DOScale(1f, 0.2f);
	}

	public void OpenSucWindow(Sprite sp_HeadIcon)
	{
		img_HeadIcon.sprite = sp_HeadIcon;
		Singleton<AudioSourceManager>.Instance.PlayAudioLevelATSuc();
		HCUtils.Show(zhezhao);
		HCUtils.Show(main);
		main.transform.localScale = Vector3.zero;
		main.transform.DOScale(1f, 0.2f);
	}

	private void BaseIDSetHeadIcon(int id)
	{
		img_HeadIcon.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(id);
	}

	public void CloseWindow()
	{
		// Only an AT_IssueTask shows a reward panel; other tasks show their reward where they end.
		for (int i = 0; i < souIDList.Count; i++)
		{
			(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souIDList[i]) as AT_IssueTask)?.AfterTellFinishShowRewardPanel();
		}
		// Clearing here keeps a later close from showing the same reward panels again.
		souIDList.Clear();
		Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
		main.transform.DOScale(0f, 0.2f).OnComplete(delegate
		{
			HCUtils.Hide(zhezhao);
			HCUtils.Hide(main);
		});
	}

	public void Z_WhiteCLoseWindow()
	{
	}
}
