/*
 * List item for one souvenir. Init stores the id and lock state, looks up the souvenir config by
 * id for the title, and dims locked items and moves them to the end of their parent. InitBtn wires
 * the button to open SouInfoTC_Hall with the stored id, lock state and config, so Init has to run
 * before the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChoose_SouvenirItem : LevelChoose_BaseItem
{
    public int souID;
    public bool isSouLock;

    private SouvenirCFG cfg;
    public override void Init(Sprite sprite, bool isLock, int id)
    {
        base.Init(sprite, isLock, id);
        souID = id;
        // The id indexes _SouvenirCfgs directly and has to be in range for that array.
        cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[souID];
        isSouLock = isLock;
        // The colour is reset to full on every Init before the lock check, so a reused item does
        // not keep an old dimmed tint.
        Img_Target.color = HCUtils.alpha1Color;
        Txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        Txt_Title.text = cfg.souvenirName;

        // With VIP open, the marker is shown here and hidden again below for locked items; without
        // VIP this method leaves the marker's visibility unchanged.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
        {
            HCUtils.Show(AlreadyGot_Img);
        }

        if (isSouLock)
        {
            // Moving locked items to the last sibling places them after the unlocked ones in the
            // parent's order.
            transform.SetAsLastSibling();

            Img_Target.color = new Color(0, 0, 0, 0.5f);
            if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
            {
                HCUtils.Hide(AlreadyGot_Img);
            }
        }
    }

    protected override Image Img_Target
    {
        get
        {
            if (img_Target == null)
            {
                img_Target = transform.Find("kuangdi/target").GetComponent<Image>();
            }
            if (!img_Target.isActiveAndEnabled)
            {
                img_Target.gameObject.SetActive(true);
            }
            return img_Target;
        }
    }

    public void InitBtn(SouInfoTC_Hall _infoWindow)
    {
        // Clearing listeners first keeps repeated InitBtn calls from stacking click handlers.
        Btn_Item.onClick.RemoveAllListeners();
        // The lambda reads souID, isSouLock and cfg at click time, so a later Init changes what
        // the button opens.
        Btn_Item.onClick.AddListener(() =>
        {
            _infoWindow.OpenWindow(souID, isSouLock, cfg);
        });
    }

    /// <summary>
    /// This overload only logs a message when clicked.
    /// </summary>
    public void InitBtn()
    {
        Btn_Item.onClick.RemoveAllListeners();
        Btn_Item.onClick.AddListener(() =>
        {
            Debug.Log("打开窗口！");
        });
    }
}
