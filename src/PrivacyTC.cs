/*
 * Shows a privacy consent panel until the user accepts it, and stores acceptance in PlayerPrefs
 * under "privacy". OpenWindow either shows the panel and its mask and starts watching the scroll
 * view, or runs the callback at once if consent was saved before. The confirm button only accepts
 * after the scroll handler has seen the text scrolled near the bottom; earlier taps replay a flash
 * of the hint text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PrivacyTC : MonoBehaviour
{
    public GameObject main;
    //遮罩
    public GameObject zhezhao;
    public ScrollRect scrollRect;
    int privacy;
    bool isCanEnter;
    //添加回调
    System.Action callBack;

    //控制闪光文字
    public CanvasGroup group;
    public RectTransform rect;
    Sequence sequence;

    /// <summary>
    /// 打开
    /// </summary>
    public void OpenWindow(System.Action _callBack)
    {
        callBack = _callBack;
        group.alpha = 0;
        privacy = PlayerPrefs.GetInt("privacy", 0);
        if (privacy == 0)
        {
            HCUtils.Show(main);
            HCUtils.Show(zhezhao);
            scrollRect.onValueChanged.AddListener(OnValueChange);
        }
        else
        {
            callBack?.Invoke();
        }
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    public void Z_BtnCLick_Sure()
    {
        if (!isCanEnter)
        {
            // Killing the previous sequence makes repeated taps restart the flash instead of
            // stacking tweens.
            if (sequence != null)
                sequence.Kill();
            sequence = DOTween.Sequence();
            sequence.InsertCallback(0, () =>
            {
                group.alpha = 1;
                rect.anchoredPosition = new Vector2(0, -275);
            });
            // Timeline: at 0 s the hint is fully visible at y -275. It rises to -250 from 0.1 to
            // 2.1 s and fades out from 0.8 to 3.8 s.
            sequence.Insert(0.8f, group.DOFade(0, 3));
            sequence.Insert(0.1f, rect.DOAnchorPosY(-250, 2));
        }
        else  //可以点击
        {
            HCUtils.Hide(main);
            HCUtils.Hide(zhezhao);
            // Consent is saved only here, so scrolling alone never records it.
            PlayerPrefs.SetInt("privacy", 1);
            //添加打开面板回调
            callBack?.Invoke();
            HCUtils.DLog("点击确定");
        }
    }
    /// <summary>
    /// 返回按钮
    /// </summary>
    public void Z_BtnClick_Back()
    {
        Application.Quit();
    }

    void OnValueChange(Vector2 v2)
    {
        if (privacy != 0) return;
        // Scrolling to within 10% of the bottom counts as read and unlocks the confirm button,
        // which saves the consent.
        if (v2.y <= 0.1)
        {
            privacy = 1;
            isCanEnter = true;
        }
    }

    public void Z_ClickXiaoMiPrivacy()
    {
        Application.OpenURL("https://privacy.mi.com/xiaomigame-sdk/zh_CN/");
    }

}
