using System.Collections.Generic;
using UnityEngine;

// Data kept for analytics events
[System.Serializable]
public class StatisticsDataAsset : BaseLocalData
{
    /// <summary>
    /// Number of cities; the play-count list starts with one entry per city.
    /// </summary>
    private const int CityCount = 25;

    [InspectorLabelChange("各城市进入的次数（下标为城市ID）")]
    [SerializeField]
    private List<int> alReadyCityPlayCount;

    /// <summary>
    /// Indexed by city id; ids past the end are added by AddPlayerJoinCityCount.
    /// </summary>
    public List<int> AlReadyCityPlayCount { get => alReadyCityPlayCount; set => alReadyCityPlayCount = value; }

    public StatisticsDataAsset() : base()
    {
        alReadyCityPlayCount = new List<int>();
        for (int i = 0; i < CityCount; ++i)
        {
            alReadyCityPlayCount.Add(0);
        }
    }

    #region 行为
    /// <summary>
    /// Counts one entry into the city.
    /// </summary>
    public void AddPlayerJoinCityCount(int _cityID)
    {
        if (_cityID < 0)
        {
            Debug.LogError("Invalid city id: " + _cityID);
            return;
        }
        while (alReadyCityPlayCount.Count <= _cityID)
        {
            alReadyCityPlayCount.Add(0);
        }
        alReadyCityPlayCount[_cityID]++;
    }

    /// <summary>
    /// Entries into the city; 0 when none recorded.
    /// </summary>
    public int GetFingerCityPlayCount(int _cityID)
    {
        if (_cityID < 0 || _cityID >= alReadyCityPlayCount.Count)
        {
            return 0;
        }
        return alReadyCityPlayCount[_cityID];
    }
    #endregion
}
