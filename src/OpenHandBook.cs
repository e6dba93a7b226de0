/*
 * Handles the handbook button: records a stats event with the current level ID, then opens the
 * handbook.
 */
using UnityEngine;

public class OpenHandBook : MonoBehaviour
{
	public void Z_BtnCick_OpenHandBook()
	{
		MonoSingleton<StatisticsMgr>.Instance.SetEvent("tujian_dj", MonoSingleton<LevelSceneMananger>.Instance.levelID.ToString());
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetHandBookTC_LevelTC().OpenWindow();
	}
}
