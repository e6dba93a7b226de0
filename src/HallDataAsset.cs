using System.Collections.Generic;
using UnityEngine;

// Hall data: sound settings, current page, unlocked cities
[System.Serializable]
public class HallDataAsset : BaseLocalData
{
    [InspectorLabelChange("音乐音量")]
    [SerializeField]
    private float volumeSize;

    [InspectorLabelChange("音效音量")]
    [SerializeField]
    private float soundSize;

    [InspectorLabelChange("大厅当前页")]
    [SerializeField]
    private HallRoomCurPage hallRoomCurPage;

    [InspectorLabelChange("上次进入的城市ID")]
    [SerializeField]
    private int curEnterCityID;

    [InspectorLabelChange("仓库不足不再提示的时间戳")]
    [SerializeField]
    private long noSHowWareStamp;

    [InspectorLabelChange("仓库不足是否选择不再提示")]
    [SerializeField]
    private bool isChooseNoShowWareHourseTip;

    [InspectorLabelChange("是否第一次显示代购提示")]
    [SerializeField]
    private bool isFirstShowPurchasingWindow;

    [InspectorLabelChange("已经解锁的城市IDs")]
    [SerializeField]
    private List<int> alreadyUnlockCitysIDs;

    #region 属性
    public float VolumeSize { get => volumeSize; set => volumeSize = value; }
    public float SoundSize { get => soundSize; set => soundSize = value; }
    public HallRoomCurPage HallRoomCurPage { get => hallRoomCurPage; set => hallRoomCurPage = value; }
    public int CurEnterCityID { get => curEnterCityID; set => curEnterCityID = value; }
    public long NoSHowWareStamp { get => noSHowWareStamp; set => noSHowWareStamp = value; }
    public bool IsChooseNoShowWareHourseTip { get => isChooseNoShowWareHourseTip; set => isChooseNoShowWareHourseTip = value; }
    public bool IsFirstShowPurchasingWindow { get => isFirstShowPurchasingWindow; set => isFirstShowPurchasingWindow = value; }
    public List<int> AlreadyUnlockCitysIDs { get => alreadyUnlockCitysIDs; set => alreadyUnlockCitysIDs = value; }
    #endregion

    public HallDataAsset() : base()
    {
        // Full volume for music and effects.
        volumeSize = 1f;
        soundSize = 1f;
        hallRoomCurPage = HallRoomCurPage.ChooseArea;
        // -1: no city entered yet.
        curEnterCityID = -1;
        // -1: no "don't show again" stamp.
        noSHowWareStamp = -1;
        isChooseNoShowWareHourseTip = false;
        isFirstShowPurchasingWindow = true;
        // The first city is unlocked from the start; later ones are bought in id order.
        alreadyUnlockCitysIDs = new List<int> { 0 };
    }

    #region 行为
    /// <summary>
    /// Number of unlocked (bought) cities.
    /// </summary>
    public int GetAllUnlockCityCount()
    {
        return alreadyUnlockCitysIDs.Count;
    }

    /// <summary>
    /// Whether the city has been bought.
    /// </summary>
    public bool GetCityIsUnLock(int _cityID)
    {
        return alreadyUnlockCitysIDs.Contains(_cityID);
    }

    /// <summary>
    /// Whether the city is open at all: within the listed city count and present in the city config.
    /// </summary>
    public bool GetCityIsOpen(int _cityID)
    {
        CityCFGDataAsset cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        if (cfg == null || _cityID < 0)
        {
            return false;
        }
        return _cityID < cfg.LockCount && _cityID < cfg._cityCfgs.Count;
    }

    /// <summary>
    /// Order level: the highest unlocked city id (cities are bought in id order), at least 0.
    /// </summary>
    public int GetCurOrderLevelID()
    {
        int level = 0;
        for (int i = 0; i < alreadyUnlockCitysIDs.Count; ++i)
        {
            if (alreadyUnlockCitysIDs[i] > level)
            {
                level = alreadyUnlockCitysIDs[i];
            }
        }
        return level;
    }
    #endregion
}
