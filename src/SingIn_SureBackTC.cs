/*
 * Confirm dialog for leaving the level: opening pops the panel in from zero scale, closing shrinks
 * it back and then hides the backdrop, and confirming returns home.
 */
using DG.Tweening;
using UnityEngine;

public class SingIn_SureBackTC : MonoBehaviour
{
	public GameObject main;

	public GameObject zhezhao;

	public void OpenWindow()
	{
		HCUtils.Show(zhezhao);
		HCUtils.Show(main);
		main.transform.localScale = Vector3.zero;
		main.transform.DOScale(1f, 0.2f);
	}

	public void Z_BtnClick_CloseWindow()
	{
		main.transform.DOScale(0f, 0.2f).OnComplete(delegate
		{
			HCUtils.Hide(zhezhao);
		});
	}

	public void Z_BtnClick_BackHome()
	{
		MonoSingleton<LevelSceneMananger>.Instance.BackHome();
	}
}
