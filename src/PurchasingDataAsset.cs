using System.Collections.Generic;
using UnityEngine;

// Purchasing window data
[System.Serializable]
public class PurchasingDataAsset : BaseLocalData
{
    [InspectorLabelChange("第一次强制塞入是否免费")]
    [SerializeField]
    private bool isFirstStuffIn;

    [InspectorLabelChange("第一次加速是否免费")]
    [SerializeField]
    private bool isFirstUseAddSpeed;

    [InspectorLabelChange("各城市的代购数据")]
    [SerializeField]
    private List<CityPurchasingData> cityPurchasingDatas;

    #region 属性
    public bool IsFirstStuffIn { get => isFirstStuffIn; set => isFirstStuffIn = value; }
    public bool IsFirstUseAddSpeed { get => isFirstUseAddSpeed; set => isFirstUseAddSpeed = value; }
    public List<CityPurchasingData> CityPurchasingDatas { get => cityPurchasingDatas; set => cityPurchasingDatas = value; }
    #endregion

    public PurchasingDataAsset() : base()
    {
        // The first forced store and the first speed-up need no ad.
        isFirstStuffIn = true;
        isFirstUseAddSpeed = true;
        // A city gets its record when its purchasing card first needs one (UnlockOneCity).
        cityPurchasingDatas = new List<CityPurchasingData>();
    }

    #region 行为
    /// <summary>
    /// Index of the city's record, or -1.
    /// </summary>
    public int GetCityIDIndex(int _cityID)
    {
        for (int i = 0; i < cityPurchasingDatas.Count; ++i)
        {
            if (cityPurchasingDatas[i].CityID == _cityID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Whether the city has a record.
    /// </summary>
    public bool GetCityIsHaveData(int _cityID)
    {
        return GetCityIDIndex(_cityID) != -1;
    }

    /// <summary>
    /// Creates the city's record once; a second call does nothing.
    /// </summary>
    public void UnlockOneCity(int _cityID)
    {
        if (GetCityIsHaveData(_cityID))
        {
            Debug.Log("City already has purchasing data: " + _cityID);
            return;
        }
        cityPurchasingDatas.Add(new CityPurchasingData(_cityID));
    }
    #endregion
}
