using System;
using AdSdk;
using UnityEngine;

/// <summary>
/// The game's ad manager: plays a rewarded ad through the ad network and hands the result to the
/// caller. Every ad watched to the end is counted for today, and towards VIP: the 30th makes the
/// player a VIP. actionEndADs runs after every ad.
/// </summary>
public class ADMgr : MonoSingleton<ADMgr>
{
    /// <summary>
    /// Log positions of the ads.
    /// </summary>
    public enum ADLogPos
    {
        RewardAD = 10,//跳过玩法的激励广告
    }

    private const string AdStateKey = "ADMgr_isShowAd";
    /// <summary>
    /// Watched ads that make the player a VIP; the hall checks AlreadySeeAdsCount against it.
    /// </summary>
    private const int VipSeeAdsCount = 30;

    /// <summary>
    /// Set by the settings window's close-ad code (true) or open-ad code (false) and applied by
    /// SetAdState: while true no ad is shown and every reward is given at once.
    /// </summary>
    public bool isShowAd;

    /// <summary>
    /// Runs when an ad ends, after its callback and the VIP count.
    /// </summary>
    public Action actionEndADs;

    private bool isPlaying;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        isShowAd = PlayerPrefs.GetInt(AdStateKey, 0) == 1;
    }

    /// <summary>
    /// Keeps isShowAd across sessions.
    /// </summary>
    public void SetAdState()
    {
        PlayerPrefs.SetInt(AdStateKey, isShowAd ? 1 : 0);
        PlayerPrefs.Save();
        Debug.Log("广告状态:" + (isShowAd ? "关闭" : "开启"));
    }

    /// <summary>
    /// Plays a rewarded ad. adType is the place it is played from (10 skips a mini-game), serverID
    /// the souvenir or level it is for. Returns false, and calls nothing, while another ad is
    /// playing.
    /// </summary>
    public bool PlayAD(Action<bool> callBack, int adType = 0, int serverID = 0)
    {
        if (isPlaying)
        {
            Debug.Log("广告正在播放中");
            return false;
        }

        Debug.Log("播放广告 位置:" + adType + " ID:" + serverID);
        if (isShowAd)
        {
            // Ads switched off: the reward is given without an ad.
            AdEnd(callBack, true);
            return true;
        }

        isPlaying = true;
        AdNetwork.ShowRewardedAd(adType.ToString(), (watched) =>
        {
            isPlaying = false;
            AdEnd(callBack, watched);
        });
        return true;
    }

    public bool PlayAD(Action<bool> callBack, AdType adType, int serverID = 0)
    {
        return PlayAD(callBack, (int)adType, serverID);
    }

    public bool PlayAD(Action<bool> callBack, ADLogPos adType, int serverID = 0)
    {
        return PlayAD(callBack, (int)adType, serverID);
    }

    /// <summary>
    /// The warehouse's ad: the point is where it is played, the completion type what it rewards.
    /// </summary>
    public bool PlayAD(Action<bool> callBack, AdCompletdType completdType, AdPointType pointType)
    {
        return PlayAD(callBack, (int)pointType, (int)completdType);
    }

    private void AdEnd(Action<bool> callBack, bool isWatched)
    {
        if (isWatched)
        {
            CountSeeAd();
        }
        else
        {
            Debug.Log("广告未看完");
        }

        callBack?.Invoke(isWatched);
        actionEndADs?.Invoke();
    }

    /// <summary>
    /// Today's count, and the VIP count until it reaches 30; it stays at 30 after that.
    /// </summary>
    private void CountSeeAd()
    {
        LocalSaveStruct save = MonoSingleton<DataManager>.Instance.localSaveStruct;
        save.PersistenceDataAsset.AddTodaySeeAdCount();

        VipDataAsset vip = save.vipDataAsset;
        if (!vip.BecameVIP)
        {
            vip.AlreadySeeAdsCount++;
            if (vip.AlreadySeeAdsCount >= VipSeeAdsCount)
            {
                vip.AlreadySeeAdsCount = VipSeeAdsCount;
                vip.BecameVIP = true;
                Debug.Log("成为VIP");
            }
        }
    }
}
