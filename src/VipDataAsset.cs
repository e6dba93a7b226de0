using UnityEngine;

// VIP data
[System.Serializable]
public class VipDataAsset : BaseLocalData
{
    [InspectorLabelChange("是否开启Vip功能")]
    [SerializeField]
    private bool isOpenVip;

    [InspectorLabelChange("是否已经成为Vip")]
    [SerializeField]
    private bool becameVIP;

    [InspectorLabelChange("已经观看广告的次数")]
    [SerializeField]
    private int alreadySeeAdsCount;

    [InspectorLabelChange("是否领取了未领取的Vip体力")]
    [SerializeField]
    private bool isGetUnclaimedTili;

    #region 属性
    /// <summary>
    /// Whether the VIP feature is on: VIP sign-in window, handbook "got" marks, extra souvenir gold.
    /// </summary>
    public bool IsOpenVip { get => isOpenVip; set => isOpenVip = value; }

    /// <summary>
    /// Whether the player became VIP; the callers take 30 watched ads as the point of becoming one.
    /// </summary>
    public bool BecameVIP { get => becameVIP; set => becameVIP = value; }

    public int AlreadySeeAdsCount { get => alreadySeeAdsCount; set => alreadySeeAdsCount = value; }

    /// <summary>
    /// Whether the VIP stamina of today's sign-in was collected after signing in.
    /// </summary>
    public bool IsGetUnclaimedTili { get => isGetUnclaimedTili; set => isGetUnclaimedTili = value; }
    #endregion

    public VipDataAsset() : base()
    {
        isOpenVip = false;
        becameVIP = false;
        alreadySeeAdsCount = 0;
        isGetUnclaimedTili = false;
    }
}
