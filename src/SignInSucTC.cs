/*
 * Sign-in success panel whose back button sends the player home once per opening, guarded by
 * isCanClick, which opening resets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignInSucTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    private bool isCanClick = true;

    //ウィンドウのオープン
    public void Z_BtnClick_OpenWindow()
    {
        isCanClick = true;
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }

    //ホームに戻る
    public void Z_BtnClick_BackHome()
    {
        if(isCanClick == false)
        {
            return;
        }
        // Cleared first so that repeated clicks do not call BackHome again.
        isCanClick = false;
       MonoSingleton<LevelSceneMananger>.Instance.BackHome();
    }
}
