/*
 * Plays a success panel that fades in and fires both ribbon particle systems once it is visible.
 * After a three-second timer it fades out, hides itself and runs the caller's callback. It closes
 * on its own and has no public close method.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallangeSucTC : MonoBehaviour
{
    public ParticleSystem caidai1;
    public ParticleSystem caidai2;

    private GameObject mainObj;
    private CanvasGroup group;
    private void Awake()
    {
        mainObj = transform.Find("mainObj").gameObject;
        group = mainObj.transform.Find("show/zis").GetComponent<CanvasGroup>();
        HCUtils.Hide(mainObj);
    }
    //成功窓口
    public void OpenWindow(TweenCallback callback,int souID = -1)
    {
        // -1 skips the CollectBox time-state change; any other id is switched on.
        if (souID != -1)
        {
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, true);
        }
        group.alpha = 0;
        HCUtils.Show(mainObj);
        group.DOFade(1, 0.2f).OnComplete(() =>
        {
            caidai1.Play();
            caidai2.Play();
        });
        HCUtils.TimeTween(3, null, () =>
        {
            group.DOFade(0, 0.2f).OnComplete(() =>
            {
                CloseWindw();
                callback?.Invoke();
            });
        });
    }

    //ウィンドウを閉じる
    private void CloseWindw()
    {
        HCUtils.Hide(mainObj);
    }
}
