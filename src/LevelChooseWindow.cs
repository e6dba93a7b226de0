/*
 * Shows a level's details before the player enters it. OpenWinow stores the level ID and sets the
 * title. InitWindow then reads that ID to fill eight specialty slots and the souvenir slots from
 * the level's save data, and writes a footer line. Entering first checks warehouse space. If space
 * is low, it shows a panel that gets EnterCheckWindow as its callback. EnterCheckWindow spends one
 * stamina, records the city and loads the level's scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using HotFix_Project.Scripts.ToolScripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.EasingCore;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;

public class LevelChooseWindow : HallWindowBase
{
    /// <summary>
    /// 当前展示的关卡ID
    /// </summary>
    [InspectorLabelChange("当前展示的关卡ID", true)]
    public int nowShowLevelID=-1;
    [InspectorAddTileAndStyle("标题图标", "")]
    [HideInInspector]
    public Sprite[] sprite_Title;
    [InspectorAddTileAndStyle("收集品详情TC", "")]
    public CollectInfoTC_Hall infoWindow;
    [InspectorAddTileAndStyle("纪念品详情TC", "")]
    public SouInfoTC_Hall souWindow;
    [InspectorAddTileAndStyle("特产Item", "")]

    public List<LevelChoose_SpecialCollectItem> specialItem = new List<LevelChoose_SpecialCollectItem>();
    [InspectorAddTileAndStyle("纪念品Item", "")]

    public List<LevelChoose_SouvenirItem> souvenirItem = new List<LevelChoose_SouvenirItem>();
    /// <summary>
    /// Absolute IDs of the specialties already collected in this level.
    /// </summary>
    private List<int>  specialGetID = new List<int>();
    /// <summary>
    /// Souvenir flags indexed by slot, not by absolute ID.
    /// </summary>
    private List<bool> souvenirIsGet = new List<bool>();

  


    [Header("大厅数据")] private HallDataAsset _hallData;
    private WareHourseDataAsset _wareHourseDataAsset; //仓库数据
    private MapCFGDataAsset _mapCfg; //地图配置表
    [Header("底部文字")] public Text _footInfo;
    [Header("标题图片后缀")] public Text _titleName;

    [Header("仓库容量检测面板")]
    public LevelChoose_WarehourseNoSpace _levelChooseWarehourseNoSpace;

    /// <summary>
    /// 仓库剩余容量阈值
    /// </summary>
    public int _wareHourseThreshold;
    /// <summary>
    /// Uses dynamic texts 30047 to 30049. Text 0 plus the map's _unlockThreshold plus text 1 is
    /// replaced by text 2 when Random.value is at most 0.5, so each variant appears about half the
    /// time.
    /// </summary>
    private void FlashFootInfo()
    {
        MapCFG _temp = MonoSingleton<CFGMananger>.Instance
            .GetGameCFG<MapCFGDataAsset>()._mapCfgs[nowShowLevelID];
        //修改节点
        var values = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new[] { 30047, 30048, 30049 });
        _footInfo.font = values.font;
        //拼接新字符串
        _footInfo.text = string.Format("{0}{1}{2}", values.texts[0], _temp._unlockThreshold, values.texts[1]);
        if (Random.value <= 0.5f)
        {
            _footInfo.text = string.Format(values.texts[2]);
        }
    }


    protected override void InitWindow()
    {
        base.InitWindow();
        InitItems();
        FlashFootInfo();
    }
    /// <summary>
    /// nowShowLevelID is set before OpenWindow, and InitItems and FlashFootInfo read it from
    /// InitWindow.
    /// </summary>
    public void OpenWinow(int levelID)
    {
        nowShowLevelID = levelID;
        _mapCfg = _mapCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        //此处切换字体
        _titleName.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        _titleName.text = _mapCfg._mapCfgs[nowShowLevelID]._mapName;
        OpenWindow();
    }

    void InitItems()
    {
        _hallData = _hallData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _wareHourseDataAsset = _wareHourseDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        // Both lists come from the level data of the shown level, so they must be read after
        // nowShowLevelID is set.
        specialGetID = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(nowShowLevelID).AlreadyCollectedSpecialProductsIDs;
        souvenirIsGet = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(nowShowLevelID).SouvenirIsGet;
        InitCollect();
        InitSouvenir();
    }

    void InitCollect()
    {
        _ = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        specialGetID.Sort();
        // Fills exactly eight slots, so specialItem needs at least eight entries. Each slot's
        // absolute ID comes from the slot index and the level. The second Init argument is true
        // when that ID is not in the collected list.
        for (int i = 0; i < 8; i++)
        {
            var specialAdd=HCUtils.ConvertToAbsoluteID(i,nowShowLevelID,false);
            if (specialGetID.Contains(specialAdd))
                specialItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._specialtySprites[specialAdd],false,specialAdd);
            else
                specialItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._specialtySprites[specialAdd],true,specialAdd);

            specialItem[i].InitBtn(infoWindow);

        }
    }

    void InitSouvenir()
    {
        List<int> allSouvenirData_Index = new List<int>();//All
        
        for (int i = 0; i < souvenirItem.Count; i++)
        {
            // Each level owns a block of 15 souvenir IDs; for example, level 2, slot 0 gives 30.
            allSouvenirData_Index.Add(i+15*nowShowLevelID);
        }

        for (int i = 0; i < souvenirItem.Count; i++)
        {
            // If an ID exceeds the sprite list, it logs an error and stops, so the later slots
            // stay uninitialized while the earlier ones are already set.
            if (allSouvenirData_Index[i] >= MonoSingleton<HallRoomSprite>.Instance._souvenirSprites.Count)
            {
                Debug.LogError("图片没有找到！请添加图片");
                return;
            }
            // The flag is negated, so a collected souvenir passes false.
            souvenirItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._souvenirSprites[allSouvenirData_Index[i]], !souvenirIsGet[i],allSouvenirData_Index[i]);
            souvenirItem[i].InitBtn(souWindow);
        }
    }


    /// <summary>
    /// Low space counts when the remaining capacity is at or below the threshold; for example,
    /// threshold 5 with 5 left shows the panel. The panel gets EnterCheckWindow as its callback, so
    /// entering resumes from there.
    /// </summary>
    public void BtnClick_EnterGame()
    {
        //检测仓库容量是否合理
        if (_wareHourseDataAsset.WarehourseRemainingCount <= _wareHourseThreshold)//容量不足
        {
            _levelChooseWarehourseNoSpace.Init(EnterCheckWindow);
            return;
        }
        EnterCheckWindow();
    }


    private void EnterCheckWindow()
    {
        Debug.Log("检测体力！");
        // Without enough stamina for one entry, this method does nothing.
        if (MonoSingleton<HallRoomService>.Instance.DeterminePhysicalStrengthIsEnough(1))
        {
            // The city ID and today's entry count are recorded before the scene load, and the one
            // stamina is deducted after the load is requested.
            _hallData.CurEnterCityID = nowShowLevelID;
            MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount += 1;
            MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[nowShowLevelID]);
            MonoSingleton<HallRoomService>.Instance.ChangePhysicalStrength(-1);
        }
        
    }
}
