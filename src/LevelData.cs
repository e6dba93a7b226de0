/*
 * Holds one level's saved progress: a list of souvenir flags, the collected special product IDs, a
 * custom info string, three panel-shown flags and the reward box state. The souvenir flags drive
 * every derived value. GetAlreadyGetSouvenirCount counts the true entries, and Exploration turns
 * that count into a fraction. GetIsReachNode and GetIsCanRecuitment compare the count with
 * thresholds read from the map configuration, looked up by levelID.
 */
using System.Collections.Generic;
using UnityEngine;



//各个关卡本地的记录数据
[System.Serializable]
public class LevelData
{
    [InspectorLabelChange("关卡的ID")]
    [SerializeField]
    private int levelID = 0;

    [SerializeField]
    private List<int> alreadyCollectedSpecialProductsIDs = null;

    /// <summary>
    /// Holds one flag per souvenir; the constructor creates fifteen entries, all false.
    /// </summary>
    [SerializeField]
    private List<bool> souvenirIsGet = null;

    [InspectorLabelChange("关卡探索度")]
    [SerializeField]
    private float exploration = 0f;

    [InspectorLabelChange("自定义数据")]
    [SerializeField]
    private string levelInfo = "";


    [InspectorLabelChange("是否显示过可以代购的信息")]
    [SerializeField]
    private bool isShowCanPurchasingPanel = false;


    [InspectorLabelChange("是否显示过可以领取奖励的标识")]
    [SerializeField]
    private bool isShowCanGetRewardPanle = false;

    [InspectorLabelChange("是否显示过可以领取奖励的标识")]
    [SerializeField]
    private bool isShowCanFLashAllOrdersPanle = false;

    [InspectorLabelChange("奖励盒子状态")]
    [SerializeField]
    private RewardBoxState _boxState = RewardBoxState.ConditionsNotMet;

    public bool IsShowCanFLashAllOrdersPanle
    {
        get { return isShowCanFLashAllOrdersPanle; }
        set { isShowCanFLashAllOrdersPanle = value; }
    }

    public bool IsShowCanGetRewardPanle
    {
        get { return isShowCanGetRewardPanle; }
        set { isShowCanGetRewardPanle = value; }
    }



    public RewardBoxState BoxState
    {
        get { return _boxState; }
        set { _boxState = value; }
    }

    public bool IsShowCanPurchasingPanel
    {
        get { return isShowCanPurchasingPanel; }
        set { isShowCanPurchasingPanel = value; }
    }

    public int LevelID { get { return levelID; } set { levelID = value; } }

    public List<int> AlreadyCollectedSpecialProductsIDs { get { return alreadyCollectedSpecialProductsIDs; } set { alreadyCollectedSpecialProductsIDs = value; } }


    public List<bool> SouvenirIsGet { get { return souvenirIsGet; } set { souvenirIsGet = value; } }

    /// <summary>
    /// Computed from souvenirIsGet on every read as the collected count divided by the list length,
    /// so with 3 of 15 flags set it returns 0.2.
    /// </summary>
    public float Exploration
    {
        get
        {
            return ((float)GetAlreadyGetSouvenirCount() / (float)souvenirIsGet.Count);
        }
    }

    public string LevelInfo { get => levelInfo; set => levelInfo = value; }

    public LevelData(int _id)
    {
        levelID = _id;

        if (_id == 0)
        {
            alreadyCollectedSpecialProductsIDs = new List<int>();

        }
        else
        {
            alreadyCollectedSpecialProductsIDs = new List<int>();
        }

        // Fifteen entries. The counting methods and SetAllSouGetState work over whatever length
        // this list has.
        souvenirIsGet = new List<bool> { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };

        exploration = 0f;

        levelInfo = "";
        isShowCanPurchasingPanel = false;
        isShowCanGetRewardPanle = false;
        isShowCanFLashAllOrdersPanle = false;
        _boxState = RewardBoxState.ConditionsNotMet;
    }

    //获得已经拿到的名销品数量
    public int GetAlreadyGetSouvenirCount()
    {
        int count = 0;
        for (int i = 0; i < souvenirIsGet.Count; ++i)
        {
            if (souvenirIsGet[i])
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// True only when the count equals the level's unlock threshold or equals its max count
    /// exactly. With a threshold of 5 and a max of 15 it is true at 5 and at 15, but false at 6.
    /// levelID must be a valid index into _mapCfgs.
    /// </summary>
    public bool GetIsReachNode()
    {
        MapCFGDataAsset cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();

        return GetAlreadyGetSouvenirCount() == cfg._mapCfgs[levelID]._unlockThreshold || GetAlreadyGetSouvenirCount() == cfg._mapCfgs[levelID]._maxCount;

    }

    /// <summary>
    /// Unlike GetIsReachNode, this stays true once the count reaches the threshold: a threshold of
    /// 5 gives true at 5, 6 and 15. The same _mapCfgs index rule applies.
    /// </summary>
    public bool GetIsCanRecuitment()
    {
        MapCFGDataAsset cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        return GetAlreadyGetSouvenirCount() >= cfg._mapCfgs[levelID]._unlockThreshold;
    }

    /// <summary>
    /// Sets every souvenir flag to the same value, which makes Exploration 1 when f is true and 0
    /// when it is false.
    /// </summary>
    public void SetAllSouGetState(bool f)
    {
        for (int i = 0; i < souvenirIsGet.Count; ++i)
        {
            souvenirIsGet[i] = f;
        }
    }





}
