/*
 * Rotates which entry of peanut6 is shown across runs. Unless achievement 11 is complete, Start
 * reads a counter saved in level 0's LevelInfo JSON. It stores the next value and shows the entry
 * at the value it read. Element 6 only counts at value 2, or when the achievement is done;
 * otherwise a click shows itemComp's chat.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_YPXD_HGSPB : AT_IssueTask
{
    public List<Transform> peanut6;
    public AT_TaskItem_HGSPB itemComp;
    private int currentTime;
    
    void Start() {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[11])
        {
            currentTime = 2;
        }
        else
        {
            currentTime = GetJson("gametimes");
            // Wraps the saved counter: 0 becomes 1, 1 becomes 2, 2 becomes 0, so each run of Start
            // shows the next entry.
            int time = currentTime + 1 > 2 ? 0 : currentTime + 1;
            InitAndSendJson("gametimes", time);
            // At value 2 the chat is not initialised, since a click on element 6 then counts
            // instead.
            if (currentTime < 2) itemComp.Init_Chat(false, "");
        }

        HCUtils.Show(peanut6[currentTime]);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == 6)
        {
            if (currentTime == 2) base.ClickAchieveItem(clickItemIndex);
            else itemComp.ShowChat();
        }
        else
            base.ClickAchieveItem(clickItemIndex);
    }

    /// <summary>
    /// Rebuilds LevelInfo as a flat string-to-int map. Every existing key is set to times, str is
    /// added if absent, and the whole map is serialised back.
    /// </summary>
    private void InitAndSendJson(string str, int times)
    {
        Dictionary<string, int> fishDict = new Dictionary<string, int>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            foreach (string key in (MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary).Keys)
            {
                fishDict.Add(key, times);
            }
        }

        if (!fishDict.ContainsKey(str))
        {
            fishDict.Add(str, times);
        }

        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = MiniJSON.Json.Serialize(fishDict);
    }

    /// <summary>
    /// Returns 0 when LevelInfo is empty or has no str key; otherwise returns the stored value
    /// through HCUtils.DicToInt with default 0.
    /// </summary>
    private int GetJson(string str)
    {
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            return 0;
        }
        else
        {
            IDictionary fishData = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            if (!fishData.Contains(str))
            {
                return 0;
            }
            else return HCUtils.DicToInt(fishData, str, 0);
        }
    }
}
