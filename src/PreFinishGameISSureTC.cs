/*
 * Confirmation panel for leaving the island. Type 0 shows only the get button, while any other
 * type shows the sure and back buttons, each with its own dynamic text. Closing plays the click
 * sound and shrinks the panel; the ShouHuo button also calls PreFinishGame on LevelSceneMananger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PreFinishGameISSureTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;

    public Text txt_Get;

    public GameObject obj_Get;
    public GameObject obj_Sure;
    public GameObject obj_Back;

    //島から出て確認窓口をオープン type 0 取れる 1 取れない
    public void OpenWindow(int type)
    {
        if(type == 0)
        {
            (txt_Get.text, txt_Get.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20028);
            HCUtils.Show(obj_Get);
            HCUtils.Hide(obj_Sure);
            HCUtils.Hide(obj_Back);
        }
        else
        {
            (txt_Get.text, txt_Get.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20029);
            HCUtils.Hide(obj_Get);
            HCUtils.Show(obj_Sure);
            HCUtils.Show(obj_Back);
        }

            HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }

    //閉じる
    public void Z_BtnClick_CloseWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
        main.transform.DOScale(0, 0.2f).OnComplete(() => {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
        });
    }
    public void Z_BtnCLick_ShouHuo()
    {
        // PreFinishGame is called right away, without waiting for this 0.1-second shrink to
        // finish.
        main.transform.DOScale(0, 0.1f).OnComplete(() => {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
        });

        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
        MonoSingleton<LevelSceneMananger>.Instance.PreFinishGame();
    }
}
