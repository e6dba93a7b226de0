/*
 * Handles the tower panel: a floor click swaps dizhuan[0] for dizhuan[1] and records a flag in the
 * level's saved JSON, and a passage button closes this panel and opens game panel 5. Start
 * restores the swapped tiles from that flag. Through the level manager's common handler, it also
 * shows the statue head when entry 8 of the achievement completion info is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using UnityEngine.UI;

public class TC_Game4_2_FengShaTa_DH :BaseGamePanel {
    [Space(20)]
    public GameObject diaoxiang_head;
    public GameObject[] dizhuan;
    public Button tongdao_button;

    /// <summary>
    /// This key lives in the same LevelInfo JSON as the puzzle panel's key, which is why
    /// InitAndSendJson keeps every key it finds.
    /// </summary>
    private string str = "isAlreadOpenDiGong";
    private void Start()
    {
        if (GetJson(str))
        {
            HCUtils.Hide(dizhuan[0]);
            HCUtils.Show(dizhuan[1]);
        }
         MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>{
            bool isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[8];
            if (isComplete)
            {
                HCUtils.Show(diaoxiang_head);
            }
        });

    }

    private void Update()
    {

    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // Re-enables the passage button that Z_ClickTongDao disabled, so the button works again
        // each time the panel opens.
        tongdao_button.interactable = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public void Z_ClickDiZhuan()
    {
        HCUtils.Hide(dizhuan[0]);
        HCUtils.Show(dizhuan[1]);
        InitAndSendJson(str);
    }

    public void Z_ClickTongDao()
    {
        // Disabled first so repeated clicks during the 0.5 s delay cannot queue several openings
        // of panel 5.
        tongdao_button.interactable = false;
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
        });
    }
    /// <summary>
    /// 初始化json
    /// </summary>
    /// <param name="str"></param>
    void InitAndSendJson(string str)
    {
        // Same merge as the puzzle panel: existing keys are copied over, this key is added as
        // "true" only if missing, and the map is written back.
        Dictionary<string, string> tempDic = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            IDictionary strDic = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (var key in strDic.Keys)
            {
                tempDic.Add((string)key, HCUtils.DicToString(strDic, (string)key));
            }
        }
        if (!tempDic.ContainsKey(str))
        {
            tempDic.Add(str, "true");
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(tempDic);
    }
    bool GetJson(string str)
    {
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            return false;
        }
        else
        {
            IDictionary strDic = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            return HCUtils.DicToBool(strDic, str);
        }
    }
}
