/*
 * Detail popup for one souvenir with two ad-gated sections: the trigger info with a portrait, and
 * the tips text. OpenWindow hides every section, sets fonts and texts from the config, and then
 * shows each section either as text, if saved data says its ad was watched, or as a usable button
 * group. The button handlers play an ad. On success they fade the button out, reveal the content
 * and save the flag for this souvenir. Background taps close the popup only after the intro fade
 * finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SouInfoTC_Hall : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    [InspectorAddTileAndStyle("委托人头像", "")]
    public Image img_HeadQuestion;
    public Image img_Head;
    public CanvasGroup canvansGroup;

    public GameObject obj_Close;

    public Text txt_Des;
    public Image img_Sou;
    public Text txt_SouName;
    public Text txt_State;

    [Header("广告相关")]
    public CanvasGroup group_TriggerTipsBtn;
    public Text txt_TriggerTips;
    public CanvasGroup group_TipsBtn;
    public Text txt_Tips;
    public Text txt_GoldCount;

    /// <summary>
    /// Set on open and reset to -1 on close; the ad handlers pass it to PlayAD and use it for the
    /// saved flags.
    /// </summary>
    private int nowSouID = -1;
    private SouvenirCFG cfg;

    private bool isCanClose = false;

    /// <summary>
    /// Starts hidden so the popup appears only through OpenWindow.
    /// </summary>
    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void OpenWindow(int souID, bool isSouLock, SouvenirCFG _cfg)
    {
        isCanClose = false;
        nowSouID = souID;
        cfg = _cfg;
        // The result carries a text list and a font: entry 0 prefixes the cost, and entry 1
        // replaces the trigger info below.
        var dynamic = MonoSingleton<CFGMananger>.Instance.GetDynamicText(
                       30012,
                       30013
            );
        txt_GoldCount.font = dynamic.Item2;
        txt_GoldCount.text = $"{dynamic.Item1[0]}{cfg.souvenirCost}";

        // Every optional piece is hidden first and only the needed ones are shown, so nothing
        // carries over from the previous souvenir.
        HCUtils.Hide(txt_TriggerTips.gameObject);
        HCUtils.Hide(txt_Tips.gameObject);
        HCUtils.Hide(group_TriggerTipsBtn.gameObject);
        HCUtils.Hide(group_TipsBtn.gameObject);
        HCUtils.Hide(img_HeadQuestion.gameObject);
        HCUtils.Hide(img_Head.gameObject);

        // The chained assignments give the name, trigger tips, description and tips the same
        // current-language font.
        Text f = txt_Des, g = txt_Tips;
        Font c;
        txt_SouName.font = c = txt_TriggerTips.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        g.font = f.font = c;

        txt_Des.text = cfg.souvenirDescription;
        txt_Tips.text = cfg.souvenirTips;
        txt_SouName.text = cfg.souvenirName;
        txt_TriggerTips.text = cfg.triggerInfo;


        // A trigger info of "0" saves the trigger as seen and swaps in dynamic entry 1 with its
        // font; the saved-flag check below then shows it without an ad.
        if (string.Equals("0",cfg.triggerInfo))
        {
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(nowSouID);
            txt_TriggerTips.font = dynamic.Item2;
            txt_TriggerTips.text = dynamic.Item1[1];
        }

        img_Sou.sprite = MonoSingleton<HallRoomSprite>.Instance._souvenirSprites[souID];
        img_Head.sprite = MonoSingleton<HallRoomSprite>.Instance.GetSouHead(nowSouID);

        if (isSouLock)
        {
            // Locked souvenirs are drawn at 0.2 grey with 0.2 alpha.
            img_Sou.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
        }
        else
        {
            img_Sou.color = new Color(1f, 1f, 1f, 1f);
        }

        // Both parts start hidden, so exactly one of the tips text or the tips button group is
        // shown here.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeAdv(nowSouID))
        {
            HCUtils.Show(txt_Tips.gameObject);
        }
        else
        {
            SetGroupState(group_TipsBtn, true);
        }

        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeTriggerAdv(nowSouID))
        {
            HCUtils.Show(txt_TriggerTips.gameObject);
            HCUtils.Show(img_Head.gameObject);
        }
        else
        {
            HCUtils.Show(img_HeadQuestion.gameObject);
            // Opacity is reset here because a successful trigger ad fades this image to 0.
            img_HeadQuestion.color = HCUtils.alpha1Color;
            SetGroupState(group_TriggerTipsBtn, true);
        }
        OpenAni();
    }

    /// <summary>
    /// Only enabling makes the group visible; disabling leaves alpha and visibility to the caller,
    /// which fades the group out itself.
    /// </summary>
    private void SetGroupState(CanvasGroup group,bool isCanUse)
    {
        group.interactable = isCanUse;
        group.blocksRaycasts = isCanUse;
        if (isCanUse)
        {
            group.alpha = 1;
            HCUtils.Show(group.gameObject);
        }
    }

    private void OpenAni()
    {
        HCUtils.Hide(obj_Close);
        // The panel starts at 0.85 scale and grows to 1 while the canvas group fades in.
        main.transform.localScale = Vector3.one * 0.85f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1, 0.3f);

        canvansGroup.DOFade(1, 0.35f).OnComplete(() =>
        {
            canvansGroup.interactable = true;
            HCUtils.Show(obj_Close);
            isCanClose = true;
        });
    }

    public void Z_BtnClick_CLoseWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();

        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        nowSouID = -1;
    }

    public void Z_CLoseWinowWhite()
    {
        if (!isCanClose)
        {
            return;
        }

        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        nowSouID = -1;
    }

    public void Z_BtnCLick_SeeTriggerTips()
    {
        // PlayAD gets a type value and the souvenir id; the result goes to SeeTriggerAdvResult,
        // which does nothing on failure.
        MonoSingleton<ADMgr>.Instance.PlayAD((l) => { SeeTriggerAdvResult(l); }, 4, nowSouID); //广告返回结果
    }

    private void SeeTriggerAdvResult(bool isSuc)
    {
        if (isSuc)
        {
            SetGroupState(group_TriggerTipsBtn, false);
            img_HeadQuestion.DOFade(0, 0.2f);
            // The portrait starts fully transparent and fades in while the question-mark image
            // fades out.
            img_Head.color = HCUtils.alpha0Color;
            HCUtils.Show(img_Head.gameObject);
            img_Head.DOFade(1, 0.3f);
            // SetGroupState has already turned off interaction and raycasts, so the button cannot
            // be pressed again during its fade.
            group_TriggerTipsBtn.DOFade(0, 0.2f).OnComplete(() =>
            {
                HCUtils.Show(txt_TriggerTips.gameObject);
                HCUtils.Hide(group_TriggerTipsBtn.gameObject);
                txt_TriggerTips.DOFade(1, 0.2f);
            });
            // The flag is saved at once rather than after the fade, so reopening shows the
            // revealed state.
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(nowSouID);
        }
    }

    public void Z_BtnCLick_SeeFinishTips()
    {
        // Same flow as the trigger ad, with a different type value; only a successful result
        // changes anything.
        MonoSingleton<ADMgr>.Instance.PlayAD((l) => { SeeAdvResult(l); }, 5, nowSouID); //广告返回结果
    }

    private void SeeAdvResult(bool isSuc)
    {
        if (isSuc)
        {
            SetGroupState(group_TipsBtn, false);
            group_TipsBtn.DOFade(0, 0.2f).OnComplete(() =>
            {
                // The tips text gets a fixed RGB at zero alpha, so DOFade brings it in to that
                // colour.
                txt_Tips.color = new Color(0.47058824f, 0.3372549f, 0.23529412f, 0);
                HCUtils.Show(txt_Tips.gameObject);
                HCUtils.Hide(group_TipsBtn.gameObject);
                txt_Tips.DOFade(1, 0.2f);
            });
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeAdv(nowSouID);
        }
    }

}
