/*
 * List item for one specialty. Init stores the id and lock state, reads the specialty config by id
 * for the title, and for locked items dims the image and moves the item last among its siblings.
 * InitBtn then makes a click open CollectInfoTC_Hall with those stored values.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelChoose_SpecialCollectItem : LevelChoose_BaseItem
{
    public int collectID;


    private SpecialtyCFG cfg;
    private bool isLockSpe;
    public override void Init(Sprite sprite, bool isLock, int id)
    {
        base.Init(sprite, isLock, id);
        collectID = id;
        Debug.Log("------------>" + collectID);
        // The id indexes _SpecialtyCfgs directly and must be in range for that array.
        cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[collectID];
        Txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        Txt_Title.text = cfg.specialtyName;
        isLockSpe = isLock;
        Img_Target.color = HCUtils.alpha1Color;
        if (isLockSpe)
        {
            transform.SetAsLastSibling();
            Img_Target.color = new Color(0, 0, 0, 0.5f);
        }
    }

    public void InitBtn(CollectInfoTC_Hall _infoWindow)
    {
        Btn_Item.onClick.RemoveAllListeners();
        Btn_Item.onClick.AddListener(() =>
        {
            _infoWindow.OpenWindow(collectID, isLockSpe,cfg);
        });
    }
}
