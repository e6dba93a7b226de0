/*
 * Keeps the list of per-level records, along with the recommend and collect-box UI flags and the
 * recommend tip counter. Level records are created lazily by GetLevelDataForID. The two city
 * queries scan only the records already in the list, so a level that was never looked up counts
 * for nothing.
 */
using System.Collections.Generic;
using UnityEngine;

//所有的关卡本地数据
[System.Serializable]
public class LevelDataAsset : BaseLocalData
{

    [SerializeField]
    private bool isShowRecommend = false;

    [SerializeField]
    private int recommendTipsCount = 0;

    [SerializeField]
    private bool isShowCollectBox = true;

    /// <summary>
    /// Searched linearly by LevelID. GetLevelDataForID adds at most one entry per ID, provided
    /// nothing else appends to the list.
    /// </summary>
    [SerializeField]
    public List<LevelData> _AllLevelDatas = null;

    public LevelDataAsset() : base()
    {
        _AllLevelDatas = new List<LevelData>();
        recommendTipsCount = 0;
        isShowRecommend = false;
        isShowCollectBox = true;
    }

    /// <summary>
    /// Never returns null: a missing ID gets a fresh LevelData appended and returned, so even a
    /// read-only lookup grows the saved list.
    /// </summary>
    public LevelData GetLevelDataForID(int _levleID)
    {
        for (int i = 0; i < _AllLevelDatas.Count; ++i)
        {
            if (_AllLevelDatas[i].LevelID == _levleID)
            {
                return _AllLevelDatas[i];
            }
        }
        LevelData temp = new LevelData(_levleID);
        _AllLevelDatas.Add(temp);
        return temp;
    }

    public void SetIsShowRecommend(bool f)
    {
        isShowRecommend = f;
    }

    public bool GetIsShowRecommend()
    {
        return isShowRecommend;
    }

    public void SetIsShowCollectBox(bool f)
    {
        isShowCollectBox = f;
    }

    public bool GetIsShowCollectBox()
    {
        return isShowCollectBox;
    }

    //获得推荐提示的次数
    public int GetRecommendTipsCount()
    {
        return recommendTipsCount;
    }
    //设置推荐提示的次数
    public void SetRecommendTipsCount(int count)
    {
        recommendTipsCount = count;
    }




    //是否有可领城市奖励
    public bool GetIsHaveRewardCity()
    {
        for (int i = 0; i < _AllLevelDatas.Count; ++i)
        {
            if (_AllLevelDatas[i].GetIsReachNode())
            {
                return true;
            }
        }
        return false;
    }




    /// <summary>
    /// Counts the levels whose souvenir count is at or above their unlock threshold. Like
    /// GetIsHaveRewardCity, it fetches the map configuration once for each level it checks.
    /// </summary>
    public int GetCanRecuitmentCityCount()
    {
        int count = 0;
        for (int i = 0; i < _AllLevelDatas.Count; ++i)
        {
            if (_AllLevelDatas[i].GetIsCanRecuitment())
            {
                ++count;
            }
        }
        return count;
    }

}
