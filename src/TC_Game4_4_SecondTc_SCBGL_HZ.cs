/*
 * Shows a popup with four difference groups to find. OpenWindow scales the panel in and reveals
 * the close button only when the animation ends. CloseWindow scales the panel out, then runs the
 * stored callback and hides the panel and mask. Each Z_ClickDifferentPoint handler stops its
 * group's images from taking clicks, moves highlight images onto them, fills those highlights in
 * and adds one to progress. The fourth call hides the close button, waits 0.3 s and opens the
 * success window, whose callback closes this popup and calls GameSuc on tC_Game4_4_SCBGL_HZ.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game4_4_SecondTc_SCBGL_HZ : MonoBehaviour
{
    public GameObject obj_Main, obj_Zhezhao, obj_Close;
    private Action closeAc;

    public void OpenWindow(Action ac)
    {
        // The close button stays hidden until the 0.3 s OutBack scale-up from zero completes, so
        // closing is only offered on a fully open panel.
        HCUtils.Hide(obj_Close);
        closeAc = ac;
        HCUtils.Show(obj_Main);
        // 遮罩
        HCUtils.Show(obj_Zhezhao);

        obj_Main.transform.localScale = Vector3.zero;
        obj_Main.transform
            .DOScale(1, .3f)
            .SetEase(Ease.OutBack)
            .OnComplete(()=>
            {
                HCUtils.Show(obj_Close);
            });

  
    }

    public void CloseWindow()
    {
        // Hiding the close button first prevents a second close during the 0.23 s shrink. closeAc,
        // if set, runs after the shrink and before the panel and mask are hidden.
        HCUtils.Hide(obj_Close);
        obj_Main.transform
            .DOScale(0, .23f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                closeAc?.Invoke();
                HCUtils.Hide(obj_Main);
                // 遮罩
                HCUtils.Hide(obj_Zhezhao);
            });
    }
    [Space(20)] public TC_Game4_4_SCBGL_HZ tC_Game4_4_SCBGL_HZ;
    /// <summary>
    /// Highlight images are used in fixed slots: 0–1 for group zero, 2–3 for group one, 4–7 for
    /// group two and 8–9 for group three. At least ten are needed.
    /// </summary>
    public Image[] guangxiao;

    public Image[] buttonImgZero;
    public Image[] buttonImgOne;
    public Image[] buttonImgTwo;
    public Image[] buttonImgThree;
   
    /// <summary>
    /// Counts handler calls for the life of this component; neither OpenWindow nor CloseWindow
    /// resets it. Success fires only when the count equals exactly 4.
    /// </summary>
    private int progress = 0;
    public void Z_ClickDifferentPointZero()
    {
        for (int i = 0; i < buttonImgZero.Length; i++)
        {
            // Turning off raycastTarget makes this group's images ignore pointer hits, so clicking
            // them again does not reach the handler through these images.
            buttonImgZero[i].raycastTarget = false;
        }

        guangxiao[0].transform.position = buttonImgZero[0].transform.position;
        guangxiao[1].transform.position = buttonImgZero[1].transform.position;

        // Each fillAmount tweens linearly from its current value to 1 over 0.3 s, drawing the
        // highlight in at the button's position.
        DOTween.To(() => guangxiao[0].fillAmount, x => guangxiao[0].fillAmount = x, 1, .3f).SetEase(Ease.Linear);
        DOTween.To(() => guangxiao[1].fillAmount, x => guangxiao[1].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        progress++;
        if (progress == 4)
        {
            // On the fourth group, the close button is hidden so the popup ends through the
            // success window. The 0.3 s delay before that window matches the length of the fill
            // tweens.
            HCUtils.Hide(obj_Close);
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    tC_Game4_4_SCBGL_HZ.GameSuc();
                });
            });
        }
    }

    public void Z_ClickDifferentPointOne()
    {
        for (int i = 0; i < buttonImgOne.Length; i++)
        {
            buttonImgOne[i].raycastTarget = false;
        }

        guangxiao[2].transform.position = buttonImgOne[0].transform.position;
        DOTween.To(() => guangxiao[2].fillAmount, x => guangxiao[2].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        guangxiao[3].transform.position = buttonImgOne[1].transform.position;
        DOTween.To(() => guangxiao[3].fillAmount, x => guangxiao[3].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        progress++;
        if (progress == 4)
        {
            HCUtils.Hide(obj_Close);
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    tC_Game4_4_SCBGL_HZ.GameSuc();
                });
            });
        }
    }

    public void Z_ClickDifferentPointTwo()
    {
        for (int i = 0; i < buttonImgTwo.Length; i++)
        {
            buttonImgTwo[i].raycastTarget = false;
        }

        // This group has four points, so buttonImgTwo needs at least four images and fills
        // highlights 4 to 7.
        guangxiao[4].transform.position = buttonImgTwo[0].transform.position;
        DOTween.To(() => guangxiao[4].fillAmount, x => guangxiao[4].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        guangxiao[5].transform.position = buttonImgTwo[1].transform.position;
        DOTween.To(() => guangxiao[5].fillAmount, x => guangxiao[5].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        guangxiao[6].transform.position = buttonImgTwo[2].transform.position;
        DOTween.To(() => guangxiao[6].fillAmount, x => guangxiao[6].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        guangxiao[7].transform.position = buttonImgTwo[3].transform.position;
        DOTween.To(() => guangxiao[7].fillAmount, x => guangxiao[7].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        progress++;
        if (progress == 4)
        {
            HCUtils.Hide(obj_Close);
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    tC_Game4_4_SCBGL_HZ.GameSuc();
                });
            });
        }
    }


    public void Z_ClickDifferentPointThree()
    {
        for (int i = 0; i < buttonImgThree.Length; i++)
        {
            buttonImgThree[i].raycastTarget = false;
        }

        guangxiao[8].transform.position = buttonImgThree[0].transform.position;
        DOTween.To(() => guangxiao[8].fillAmount, x => guangxiao[8].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        guangxiao[9].transform.position = buttonImgThree[1].transform.position;
        DOTween.To(() => guangxiao[9].fillAmount, x => guangxiao[9].fillAmount = x, 1, .3f).SetEase(Ease.Linear);

        progress++;
        if (progress == 4)
        {
            HCUtils.Hide(obj_Close);
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    tC_Game4_4_SCBGL_HZ.GameSuc();
                });
            });
        }
    }
}
