/*
 * Shows a detail popup for one specialty. OpenWindow logs a statistics event, stores the id,
 * scrolls the description to the top, dims the icon when locked, fills the title and description
 * from the passed config, and then starts the opening animation. During that animation the close
 * button stays hidden and the panel stays non-interactive. isCanClose is set only when the fade
 * ends, so Z_CLoseWinowWhite ignores taps during the intro, while Z_BtnClick_CLoseWindow closes at
 * any time. Both close paths hide the panel and mask and reset the id to -1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectInfoTC_Hall : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public CanvasGroup canvansGroup;

    public GameObject obj_Close;

    public Transform trans_ImgContent;
    public Image img_Collect_Normal;

    public Text txt_Title;
    public Text txt_SpeDes;

    public ScrollRect scroll_SpecialDes;


    /// <summary>
    /// -1 means no specialty is shown; both close methods reset it to this value.
    /// </summary>
    private int nowSpecialID = -1;

    private bool isCanClose = false;

    public void OpenWindow(int specialID,bool isLock,SpecialtyCFG _cfg=null)
    {
        isCanClose = false;
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("tc_xq_n_hall", specialID.ToString());
        nowSpecialID = specialID;

        // A vertical normalized position of 1 is the top, so each opening starts with the
        // description scrolled up.
        SetScrollPos(1);
        SpecialtyCFG cfg = _cfg;

        if (isLock)
        {
            // Multiplying a Color by a float scales all four channels, so a locked icon loses
            // alpha as well as brightness.
            img_Collect_Normal.color = HCUtils.alpha1Color*0.2f;
        }
        else
        {
            img_Collect_Normal.color = HCUtils.alpha1Color; ;
        }
        img_Collect_Normal.sprite = MonoSingleton<HallRoomSprite>.Instance._specialtySprites[specialID];
        
        txt_Title.font = txt_SpeDes.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Title.text = cfg.specialtyName;
        txt_SpeDes.text = cfg.specialtyDescription;
        OpenAni();
    }

    private void OpenAni()
    {
        // The content image starts at zero scale and grows only in the fade's completion callback,
        // after the panel has faded in.
        trans_ImgContent.transform.localScale = Vector3.zero;
        HCUtils.Hide(obj_Close);
        main.transform.localScale = Vector3.one * 0.65f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1, 0.3f);

        // On completion the image pops in over 0.15s, the panel becomes interactive, the close
        // button appears, and background taps are allowed to close.
        canvansGroup.DOFade(1, 0.35f).OnComplete(() =>
        {
            trans_ImgContent.transform.DOScale(1, 0.15f);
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
        nowSpecialID = -1;
        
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
        nowSpecialID = -1;
    }

    private void SetScrollPos(float value)
    {
        scroll_SpecialDes.verticalNormalizedPosition = value;
    }
}
