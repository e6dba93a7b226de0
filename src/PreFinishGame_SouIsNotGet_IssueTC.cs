/*
 * Warning panel for unfinished resource collection that fades and scales in with a sound. It then
 * either just closes or closes and calls PreFinishGame. Both buttons hide it at once, without a
 * tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class PreFinishGame_SouIsNotGet_IssueTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public CanvasGroup group;
    //資源未収集の確認ウィンドウをオープン
    public void OpenWindow()
    {
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        // Clicks are blocked until the 0.35-second scale-in completes, so a button cannot fire
        // mid-animation.
        group.blocksRaycasts = false;
        main.transform.localScale = Vector2.one *0.8f;
        group.alpha = 0;
        group.DOFade(1, 0.35f);
        main.transform.DOScale(1, 0.35f).OnComplete(() =>
        {
            group.blocksRaycasts = true;
        }) ;
        Singleton<AudioSourceManager>.Instance.PlaySouNotGetEnoughClip();
    }
    //閉じる
    public void Z_BtnClick_CloseWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
        HCUtils.Hide(zhezhao);
        HCUtils.Hide(main);
        // Reset so that the next OpenWindow starts with clicks blocked.
        group.blocksRaycasts = false;
    }
    public void Z_BtnCLick_ShouHuo()
    {
        HCUtils.Hide(zhezhao);
        HCUtils.Hide(main);
        group.blocksRaycasts = false;
        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
        MonoSingleton<LevelSceneMananger>.Instance.PreFinishGame();
    }
}
