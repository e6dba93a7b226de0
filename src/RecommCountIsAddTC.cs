/*
 * Prompt that offers an ad for a RecommendBox; the ad's result goes to that box's AdvCallBack, not
 * to this panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RecommCountIsAddTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public CanvasGroup canvansGroup;
    public GameObject obj_Close;
    private RecommendBox box;

    //推奨アドバリデーションのオープンウィンドウ
    public void OpenWindow(RecommendBox _box)
    {
        box = _box;
        // The close button stays hidden and the group stays non-interactive until the 0.3-second
        // fade ends.
        HCUtils.Hide(obj_Close);
        main.transform.localScale = Vector3.one * 0.85f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1, 0.3f);
        canvansGroup.DOFade(1, 0.3f).OnComplete(() =>
        {
            canvansGroup.interactable = true;
            HCUtils.Show(obj_Close);
        });
    }

    public void Z_BtnClick_SeeAdv()
    {
        // The panel closes only when PlayAD returns true; otherwise it stays up.
        if(MonoSingleton<ADMgr>.Instance.PlayAD(box.AdvCallBack, 12, MonoSingleton<LevelSceneMananger>.Instance.levelID))
        {
            CloseWindow();
        }
    }

    public void CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
