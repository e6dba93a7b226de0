/*
 * Controls a locked stone-room door. The first click unlocks it and stores a flag in level 0's
 * LevelInfo JSON, so the door loads open next time. Later clicks open game panel 2. When
 * isOpenShiKu is false, every click only logs a refusal.
 */
using DG.Tweening;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;
using UnityEngine.UI;


public class AT_TaskBase_ShiKu_DH : AT_TaskBase
{
    [Space(20)]
    public ElementContent shiku_elementContent;
    [HideInInspector]
    public bool isOpenShiKu = true;
    public GameObject suo;
    public GameObject doorKai;
    public GameObject doorGuan;

    /// <summary>
    /// The key written into, and read back from, level 0's LevelInfo JSON.
    /// </summary>
    string str = "isAlreadyOpenShiKu";

    private bool isClickTwo;

    void Start()
    {
        shiku_elementContent.AddL_ClickAction(()=> {
            if (isOpenShiKu)
            {
                OpenShiKu();
            }
            else
            {
                Debug.Log("提示弹窗-------失败！本局不能再进啦！");
            }
        });
        // Restores the open door from the save and sets isClickTwo, so the first click in this
        // session goes straight to the panel.
        if (GetJson(str))
        {
            isClickTwo = true;
            HCUtils.Hide(suo);
            HCUtils.Show(doorKai);
            HCUtils.Hide(doorGuan);
        }
    }

    public void OpenShiKu()
    {
        
        if (!isClickTwo)
        {
            HCUtils.Hide(suo);
            HCUtils.Show(doorKai);
            HCUtils.Hide(doorGuan);
            InitAndSendJson(str);
            isClickTwo = true;
        }
        else
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).Click_OpenGamePanel(2);
        }
        
    }

    /// <summary>
    /// Rebuilds LevelInfo as a string-to-string map, converting each existing value through
    /// HCUtils.DicToString. It then writes the map back serialized, so keys already stored are
    /// kept.
    /// </summary>
    void InitAndSendJson(string str)
    {
        Dictionary<string, string> maps = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            var json1 = (Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo)) as IDictionary;
            foreach (var key in json1.Keys)
            {
                maps.Add((string)key, HCUtils.DicToString(json1, (string)key, ""));
            }
        }
        // If the key is already stored, its existing value is left unchanged.
        if (!maps.ContainsKey(str))
        {
            maps.Add(str, "true");
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(maps);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2)
        {

        }
    }

    /// <summary>
    /// Returns false when level 0's LevelInfo is empty. Otherwise it returns the key's value as
    /// read by HCUtils.DicToBool.
    /// </summary>
    bool GetJson(string str)
    {
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            var levelInfo = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            return HCUtils.DicToBool(levelInfo, str);
        }
        else
        {
            return false;
        }
    }

}
