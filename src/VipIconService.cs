using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hall's VIP icon, shown while the VIP feature is on (VipDataAsset.IsOpenVip). Before VIP it
/// shows the ads watched toward it (30 make a player VIP), after it the VIP mark. A click opens the
/// VIP introduction; the ad that makes the player VIP opens the VIP welcome pop-up.
/// </summary>
public class VipIconService : MonoBehaviour
{
    private const int BecameVipAdsCount = 30;

    public Button btn;
    [Header("看广告进度")]
    public Image img_Progress;
    public Text txt_Progress;
    [Header("Vip标志")]
    public GameObject obj_VipSign;

    private bool isVip;
    private bool isInit;

    public void Init()
    {
        VipDataAsset _vipData = MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset;
        if (!_vipData.IsOpenVip)
        {
            HCUtils.Hide(gameObject);
            return;
        }
        HCUtils.Show(gameObject);

        // Bound once, so a second Init does not stack handlers.
        if (!isInit)
        {
            isInit = true;
            MonoSingleton<ADMgr>.Instance.actionEndADs += FlashAfterSeeAd;
            btn.onClick.AddListener(() =>
            {
                MonoSingleton<TipsMgr>.Instance.GetVipIntroduceWindow().OpenWindow();
            });
        }
        FlashVipInfo();
    }

    private void FlashVipInfo()
    {
        VipDataAsset _vipData = MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset;
        isVip = _vipData.BecameVIP;
        int _count = Mathf.Min(_vipData.AlreadySeeAdsCount, BecameVipAdsCount);
        img_Progress.fillAmount = isVip ? 1f : (float)_count / BecameVipAdsCount;
        txt_Progress.text = $"{_count}/{BecameVipAdsCount}";
        txt_Progress.gameObject.SetActive(!isVip);
        obj_VipSign.SetActive(isVip);
    }

    /// <summary>
    /// After each ad: the progress moves on, and the ad that makes the player VIP opens the welcome.
    /// </summary>
    private void FlashAfterSeeAd()
    {
        bool _wasVip = isVip;
        FlashVipInfo();
        if (!_wasVip && isVip)
        {
            MonoSingleton<TipsMgr>.Instance.GetVipTipsWindow().OpenWindow();
        }
    }

    private void OnDestroy()
    {
        if (isInit && MonoSingleton<ADMgr>.instance != null)
        {
            MonoSingleton<ADMgr>.instance.actionEndADs -= FlashAfterSeeAd;
        }
    }
}
