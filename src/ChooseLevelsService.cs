/*
 * Builds the city modules of the level-select screen and runs the one-time prompts shown on
 * entering it. Init lazily fetches save data and configs, creates or reuses one module per city
 * plus an optional under-construction slot, and initializes each one. It then hands off to the
 * scroll helper for sizing and positioning. Next it checks the entered city's souvenir progress to
 * open either a purchasing tip or a reward tip, and may start the purchasing guide. Other members
 * pause or resume the path tweens, load another city's scene, refresh unlock buttons and unlock
 * every city at once.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩法选关界面 数值 生成
/// </summary>
public class ChooseLevelsService : MonoBehaviour
{
    [Header("是否显示建设中FLag")]
    public bool isBuildBuildingFlag;

    private List<LevleModuelService> _levleModuels;
    /// <summary>
    /// Filled by BuildCityModules: index 0 is _firstModule and index i is the clone started with
    /// order i.
    /// </summary>
    public List<LevleModuelService> GetLevelMoudleServices=>_levleModuels;

    public LevleModuelService _firstModule;

    public List<DOTweenPath> _listPath;
    [Header("ChooseLevelSvrollViewHelper")]
    public ChooseLevelSvrollViewHelper _LevelSvrollViewHelper;

    [Header("CityModuleObj")]
    public LevleModuelService _cityModuleObj;

    LevelDataAsset _levelData;

    HallDataAsset _hallData;
    [Header("构建细节")]
    public Transform _moudleParentTrna;
    MapCFGDataAsset _mapCfg;

    CityCFGDataAsset _cityCfgDataAsset;
    private void ChoosePalInit()
    {
        // Modules must exist before InitCityModule and before the scroll helper runs, because the
        // helper positions cities by indexing this list.
        BuildCityModules();
        for (int a = 0; a < this._levleModuels.Count; a++)
        {
            this._levleModuels[a].InitCityModule();
        }
        this._LevelSvrollViewHelper.ChooseScrollViewInit();
    }

    private void  BuildCityModules()
    {
        this._levleModuels = this._levleModuels ?? new List<LevleModuelService>();
        // Rebuilds only when the module count differs from LockCount plus the optional building
        // slot; e.g. LockCount 5 with the flag expects 6 modules, so a repeated Init that finds 6
        // reuses them.
        if (this._levleModuels.Count!=(this._cityCfgDataAsset.LockCount+(this.isBuildBuildingFlag?1:0)))
        {
            this._levleModuels.Clear();
            this._levleModuels.Add(this._firstModule);
            for (int i = 1; i < (this._cityCfgDataAsset.LockCount + (this.isBuildBuildingFlag ? 1 : 0)); i++)
            {
                // Each clone gets its order index and the scroll helper before parenting;
                // SetParent with false keeps its local transform values.
                LevleModuelService _service = Instantiate(this._cityModuleObj);
                _service.ModuleStart(i, _LevelSvrollViewHelper);
                _service.transform.SetParent(_moudleParentTrna, false);
                this._levleModuels.Add(_service);
            }
        }
    }

    public void Init()
    {
        // ?? keeps references from an earlier Init, so only the first call queries the managers.
        this._levelData =  this._levelData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        this._hallData = this._hallData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        this._mapCfg = _mapCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        this._cityCfgDataAsset = this._cityCfgDataAsset ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        ChoosePalInit();
        // For one city at most one of the two tips opens: the purchase check needs fewer souvenirs
        // than the maximum, and the reward check needs at least the maximum.
        ShowCurCityPurchasingInit(this._hallData.CurEnterCityID);
        this.ShowCurCityCanGetRewardInit(this._hallData.CurEnterCityID);
        this.PurchasingNewGuideInit();
    }

    /// <summary>
    /// 发现代购的新手引导初始化
    /// </summary>
    private void PurchasingNewGuideInit()
    {
        NewGuideDataAsset _indeData = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
        StatisticsDataAsset _staticData = MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset;
        // Starts the guide only after the third hall entry, if it has not yet been introduced and
        // city 1 has been played at least once; daily sign-in is switched off first.
        if (_indeData.isThirdEnterHall && !_indeData.isIntroduceDaigou&&_staticData.GetFingerCityPlayCount(1)>0)
        {
            MonoSingleton<HallRoomService>.Instance.isOpenDaliySign = false;
            MonoSingleton<HallRoomService>.Instance.StartDaiGouGuide();
        }
      
    }

    #region 暂停,恢复所有路径动画移动
    /// <summary>
    /// Pauses each path tween; PlayPaths resumes each one.
    /// </summary>
    public void PuasePaths()
    {
        for (int i = 0; i < this._listPath.Count; i++)
        {
            this._listPath[i].tween.Pause();
        }
    }

    public void PlayPaths()
    {
        for (int i = 0; i < this._listPath.Count; i++)
        {
            this._listPath[i].tween.Play();
        }
    }
    #endregion

    /// <summary>
    /// 展示当前城市购买界面
    /// </summary>
    /// <param name="_cityID"></param>
    private void ShowCurCityPurchasingInit(int _cityID)
    {
        // −1 and city 0 never get a purchasing tip.
        if (_cityID == -1||_cityID==0)
        {
            return;
        }

        // The check itself marks the city as prompted, so the guide branch below also uses up this
        // tip.
        if (this.CheckCityIsStartPurchasing(_cityID))
        {
            try
            {
                // Sends an analytics event with the city's play count; any exception here is only
                // logged.
                MonoSingleton<StatisticsMgr>.Instance.SetEvent("jsdg_jrcs", MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset.AlReadyCityPlayCount[_cityID].ToString());
           
            }
            catch
            {
                Debug.LogError("埋点有问题!");
            }
            NewGuideDataAsset _indeData = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
            StatisticsDataAsset _staticData = MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset;
            // Same condition as PurchasingNewGuideInit; the guide started there takes the place of
            // this tip.
            if (_indeData.isThirdEnterHall && !_indeData.isIntroduceDaigou && _staticData.GetFingerCityPlayCount(1) > 0)
            {
                return;
            }
            // Item1 holds the message text and Item2 the font applied before opening.
            var _text = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30000);
            HallRoomBuilder.instance.GetTipsWindow().SetFont(_text.Item2);
            string _stringA = _text.Item1;
            // The confirm action closes the window, plays the button sound, clears the first-show
            // flag and keeps daily sign-in from opening.
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(_stringA, false, true, "", "确定",()=> {
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                if (this._hallData.IsFirstShowPurchasingWindow)
                {
                    this._hallData.IsFirstShowPurchasingWindow = false;
                }
                MonoSingleton<HallRoomService>.Instance.isOpenDaliySign=false;
            }, null, false, true,true);
        }
    }

    /// <summary>
    /// 展示当前城市探索完成打开箱子的提示信息
    /// </summary>
    /// <param name="_cityID"></param>
    private void ShowCurCityCanGetRewardInit(int _cityID)
    {
        if (_cityID == -1)
        {
            return;
        }

        if (this.CheckCityIsFullExplortion(_cityID))
        {
            var _text = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30001);
            HallRoomBuilder.instance.GetTipsWindow().SetFont(_text.Item2);
            string _stringA= _text.Item1;
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(_stringA, false, true, "", "确定", () => {
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                this._hallData.IsFirstShowPurchasingWindow = false;
                MonoSingleton<HallRoomService>.Instance.isOpenDaliySign = false;
                // After closing, the box guide starts for this city.
                MonoSingleton<HallRoomService>.Instance.StartGetBoxGuide(_cityID);
            }, null, false, true,true);
        }
    }

    /// <summary>
    /// 检查城市是否已经开启代购
    /// </summary>
    /// <returns></returns>
    private bool CheckCityIsStartPurchasing(int _curCityID)
    {
        LevelData _curCityData = this._levelData._AllLevelDatas[_curCityID];

        // A city that reaches the maximum before it was ever prompted is marked but returns false,
        // leaving it to the full-exploration reward tip.
        if (_curCityData.GetAlreadyGetSouvenirCount() >= this._mapCfg._mapCfgs[_curCityID]._maxCount && !_curCityData.IsShowCanPurchasingPanel)
        {
            _curCityData.IsShowCanPurchasingPanel = true;
            return false;
        }

        // Example: threshold 3, maximum 10 and 5 souvenirs return true once; the flag makes later
        // calls return false.
        if (_curCityData.GetAlreadyGetSouvenirCount() >= this._mapCfg._mapCfgs[_curCityID]._unlockThreshold && _curCityData.GetAlreadyGetSouvenirCount() < this._mapCfg._mapCfgs[_curCityID]._maxCount && !_curCityData.IsShowCanPurchasingPanel)
        {
            _curCityData.IsShowCanPurchasingPanel = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查城市探索是否已经探索完成
    /// </summary>
    /// <returns></returns>
    private bool CheckCityIsFullExplortion(int _curCityID)
    {
        LevelData _curCityData = this._levelData._AllLevelDatas[_curCityID];
        // Returns true only the first time the souvenir count reaches the maximum; the flag blocks
        // repeats.
        if (_curCityData.GetAlreadyGetSouvenirCount() >= this._mapCfg._mapCfgs[_curCityID]._maxCount && !_curCityData.IsShowCanGetRewardPanle)
        {
            _curCityData.IsShowCanGetRewardPanle = true;
            return true;
        }

        return false;
    }


    /// <summary>
    /// 前往其他城市
    /// </summary>
    /// <param name="_id"></param>
    public void  EnterOtherCity(int _id)
    {
        // The scene name is looked up in LevelNameDic by city ID.
        MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[_id]);
    }

    /// <summary>
    /// 刷新并动态锁住城市的一键解锁按钮
    /// </summary>
    public void FlashCityUnlockButton()
    {
       for(int i = 0; i < this._levleModuels.Count; i++)
        {
            this._levleModuels[i].CheckUnlockButtonShow();
        }
    }

    public void OneClickUnlockAllCity()
    {
        // The building slot is not a city, so it is left out of the count of unlockable modules;
        // nothing happens once the unlocked IDs already reach that count.
        if (this._hallData.AlreadyUnlockCitysIDs.Count>=(this._levleModuels.Count-(this.isBuildBuildingFlag?1:0)))
        {
            return;
        }
        // Starts at 1, skipping _firstModule; an exception is logged and rethrown, so the
        // remaining cities stay locked.
        for (int i = 1; i < (this._levleModuels.Count-(this.isBuildBuildingFlag?1:0)); i++)
        {
            try
            {
                this._levleModuels[i].UnlockCity(0);
            }
            catch (System.Exception)
            {
                Debug.LogError("数组越界，请检查");
                throw;
            }
        }
    }
}
