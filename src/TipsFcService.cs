/*
 * Shows a toast that types itself in, stays for showDuration seconds, then rises 100 units while
 * fading out and hides. Awake must run first: it finds the children named main, img and txt.
 * isPlayAm and amSeq are shared by every overload: a new message during a running toast kills the
 * old sequence and shows its text at once instead of replaying the intro, and CloseWindow stops
 * everything and clears the flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsFcService : MonoBehaviour
{
    GameObject mainObj;
    public float showDuration = 2f; //默认显示时间

    RectTransform mainRTran;
    CanvasGroup mainCG; //窗口透明度
    Text content;
    Image diImage;
    RectTransform diRTran;

    bool isPlayAm; //是否正在播放动画
    Sequence amSeq;

    public void Awake()
    {
        // Lookups by child name; if main, img or txt is absent, Find returns null and the chained
        // call throws.
        mainObj = transform.Find("main").gameObject;
        mainRTran = mainObj.GetComponent<RectTransform>();
        mainCG = mainObj.GetComponent<CanvasGroup>();
        diImage = mainRTran.Find("img").GetComponent<Image>();
        diRTran = diImage.GetComponent<RectTransform>();
        content = diRTran.Find("txt").GetComponent<Text>();
        HCUtils.Hide(mainObj);
    }

    public void OpenCheatWindow(string _content, bool isOpenRaycast = true)
    {
        OpenWindow(_content, isOpenRaycast);
    }
    /// <summary>
    /// 显示自动消失窗口
    /// </summary>
    /// <param name="_content">内容</param>
    /// <param name="isOpenRaycast"></param>展示窗口时是否阻挡 下层ui
    public void OpenWindow(string _content, bool isOpenRaycast = true)
    {
        mainCG.blocksRaycasts = isOpenRaycast;
        if (!isPlayAm)
        {
            isPlayAm = true;
            // Kill(false) skips OnComplete, so the old sequence neither hides the object nor
            // clears isPlayAm.
            if (amSeq != null) amSeq.Kill(false);
            mainCG.alpha = 1f;
            // Scale (1,0,0) flattens the backdrop's height to zero so DOScaleY can open it.
            diRTran.localScale = Vector3.right; ; //x缩成一条缝
            content.text = "";
            mainRTran.anchoredPosition = Vector2.zero;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            amSeq.Insert(0f, diRTran.DOScaleY(1, 0.3f).SetEase(Ease.OutBack));
            // With showDuration 2 the backdrop opens over 0 to 0.3 s, the text types over 0.4 to
            // 1.1 s, stays until 3.1 s, and the rise and fade end at 3.6 s.
            amSeq.Insert(0.4f, content.DOText(_content, 0.7f)); ;
            amSeq.Insert(1.1f + showDuration, mainRTran.DOAnchorPosY(100, 0.5f));
            amSeq.Insert(1.1f + showDuration, DOTween.To(() => mainCG.alpha, value => mainCG.alpha = value, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
        else
        {
            // A toast is already showing: its sequence is dropped without completing, isPlayAm
            // stays true, and the new text appears in full.
            if (amSeq != null) amSeq.Kill(false);
            diImage.transform.localScale = Vector3.one;
            content.text = _content;
            mainRTran.anchoredPosition = Vector3.zero;
            mainCG.alpha = 1f;
            HCUtils.Show(mainObj);

            amSeq = DOTween.Sequence();
            // No intro here, so with showDuration 2 the rise and fade run from 2 to 2.5 s.
            amSeq.Insert(showDuration, mainRTran.DOAnchorPosY(100, 0.5f));
            amSeq.Insert(showDuration, DOTween.To(() => mainCG.alpha, value => mainCG.alpha = value, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
    }
    /// <summary>
    /// 显示自动消失窗口
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isOpenRaycast"></param>
    public void OpenWindow(int id, bool isOpenRaycast = true)
    {
        (string str, Font font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(id);
        // The font stays on the label, so later string-only calls keep it.
        content.font = font;
        OpenWindow(str, isOpenRaycast);
    }
    /// <summary>
    /// Same flow as OpenWindow(string, bool) but placed at a vertical offset, rising to offset plus
    /// 100, and it leaves blocksRaycasts unchanged.
    /// </summary>
    public void OpenWindow(string _content, float _offsetY)
    {
        if (!isPlayAm)
        {
            isPlayAm = true;
            if (amSeq != null) amSeq.Kill(false);
            mainCG.alpha = 1f;
            diRTran.localScale = Vector3.right; ; //x缩成一条缝
            content.text = "";
            mainRTran.anchoredPosition = Vector2.up * _offsetY;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            amSeq.Insert(0f, diRTran.DOScaleY(1, 0.3f).SetEase(Ease.OutBack));
            amSeq.Insert(0.4f, content.DOText(_content, 0.7f)); ;
            amSeq.Insert(1.1f + showDuration, mainRTran.DOAnchorPosY(_offsetY + 100, 0.5f));
            amSeq.Insert(1.1f + showDuration, DOTween.To(() => mainCG.alpha, value => mainCG.alpha = value, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
        else
        {
            if (amSeq != null) amSeq.Kill(false);
            diImage.transform.localScale = Vector3.one;
            content.text = _content;
            mainRTran.anchoredPosition = Vector3.up * _offsetY;
            mainCG.alpha = 1f;
            HCUtils.Show(mainObj);

            amSeq = DOTween.Sequence();
            amSeq.Insert(showDuration, mainRTran.DOAnchorPosY(_offsetY + 100, 0.5f));
            amSeq.Insert(showDuration, DOTween.To(() => mainCG.alpha, value => mainCG.alpha = value, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
    }
    public void CloseWindow()
    {
        // Kill(false) skips OnComplete, so the flag is reset here by hand.
        if (amSeq != null) amSeq.Kill(false);
        HCUtils.Hide(mainObj);
        isPlayAm = false;
    }
}
