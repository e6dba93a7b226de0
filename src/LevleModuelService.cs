/*
 * Runs one city card in the level-choosing scroll view. ModuleStart stores the city ID and scroll
 * helper and sets the backgrounds; InitCityModule then pulls save data and config, rewires the
 * buttons and picks one of three states: not open, locked or unlocked. Open cards get the title
 * and the gold cost display. Unlocked cards also animate the exploration bar and show a reward
 * box, whose state is derived from collected souvenirs against the map's threshold and maximum and
 * written back into the level data. Unlocking checks gold, confirms through a tips window,
 * requires the previous city, adds the city to the unlocked list, re-inits the card and deducts
 * gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using SDC;

public class LevleModuelService : MonoBehaviour
{
    public int _cityID;

    public LevleModuleState _levleModuleState;

    [Header("是否解锁")]
    public GameObject _lockObj;
    public GameObject _unLockObj;
    public GameObject _noOpenObj;

    [Header("数据引用")]
    private HallDataAsset _hallData;
    private CityCFGDataAsset _cityCfgData;
    private MapCFGDataAsset _mapCfg;
    private LevelDataAsset _levelData;
    private PlayerDataAsset _playerDataAsset;

    [Header("点击按钮")]
    public Button _clickButton;
    public Button _unlockButton;
    public Button _unlockButton1;

    [Header("UI区域")]
    public Image _explorVlaue;

    public Text _explorratio;

    private Tweener _timeTween;


    [Header("外部引用")]
    public ChooseLevelSvrollViewHelper _Helper;
    #region 探索度

    [Header("探索度")]
    public List<GameObject> _boxSatate; //宝箱状态

    public List<GameObject> _boxInfoState; //宝箱状态

    public List<GameObject> _openPurchasingState; //开机值状态

    public RectTransform _openTrna;

    /// <summary>
    /// These two values are the marker's x positions at the ends of its track, used by
    /// FlashOpenPurchsingValue.
    /// </summary>
    public int _minValueOpenPurchasing;
    public int _maxValueOpenPurchasing;

    public RewardBoxState _curboxState; //当前状态

    public Text _purchsingTioajian;
    public Button _getRewardButton;
    public Button _getRewardButtonclose;
    #region 开机值


    void FlashOpenPurchsingValue()
    {
        var _CurData = _levelData.GetLevelDataForID(_cityID);
        var _threadhold = _mapCfg._mapCfgs[_cityID]._unlockThreshold;
        var _maxxxx = _mapCfg._mapCfgs[_cityID]._maxCount;
        // Maps the threshold onto the marker track. Example: a track from 0 to 300 with _maxCount
        // 20 and threshold 5 gives 300 / 20 * 5 = 75, so the marker tweens to x 75. The float cast
        // keeps the division from truncating.
        var _disTanceValue = (float)(_maxValueOpenPurchasing - _minValueOpenPurchasing)/ _maxxxx* _threadhold;
        var _value=MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(30002, 30003);
        _purchsingTioajian.font = _value.Item2;
        // The label reads text one, then the threshold as a rounded percent of the maximum, a line
        // break and text two; threshold 5 of 20 shows 25%.
        _purchsingTioajian.text = string.Format("{0}{1}%\n{2}", _value.Item1[0], Math.Round((_threadhold*1f/ _maxxxx)*100), _value.Item1[1]);
        _openTrna.DOAnchorPos3D(new Vector3(_minValueOpenPurchasing + _disTanceValue, _openTrna.anchoredPosition3D.y, 0), 0.45f);
        CheckState();
        // Listeners are cleared before adding because this runs on every InitCityModule of an
        // unlocked card; both buttons open the same reward window.
        _getRewardButton.onClick?.RemoveAllListeners();
        _getRewardButton.onClick.AddListener(GetReward);
        _getRewardButtonclose.onClick?.RemoveAllListeners();
        _getRewardButtonclose.onClick.AddListener(GetReward);

    }

   

    private void GetReward()
    {
        Debug.Log("领奖");

        HallRoomBuilder.instance.GetRewardWindow().Init(this);
    }
    #endregion
    #endregion



    #region 标题
    [Header("标题")]
    public Text _titleName;
    public Text _titleCityName;

    public Text _unlockTitleName;
    public Text _unlocktitleCityName;
    public Image _mainBg;
    public Image _mainBgLock;
    public Image _downloadBg;

    void SetTitle()
    {
        var _font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        
       
        _titleName.font = _titleCityName.font = _unlockTitleName.font = _unlocktitleCityName.font =_font;
        // When the province name equals dynamic text 30073, the city-name labels are hidden and
        // the city name takes the main title; otherwise province and city go on separate labels.
        if (!_mapCfg._mapCfgs[_cityID]._mapProvinceName.Equals(MonoSingleton<CFGMananger>.Instance.GetDynamicText(30073).Item1))
        {
            _titleName.gameObject.SetActive(true);
            _unlockTitleName.gameObject.SetActive(true);
            // The ?? turns a null config name into an empty label.
            _titleName.text = _mapCfg._mapCfgs[_cityID]._mapProvinceName ?? "";
            _titleCityName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";


            _unlockTitleName.text = _mapCfg._mapCfgs[_cityID]._mapProvinceName ?? "";
            _unlocktitleCityName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";

        }
        else
        {
            _titleCityName.gameObject.SetActive(false);
            _unlocktitleCityName.gameObject.SetActive(false);

            _titleName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
            _unlockTitleName.text = _mapCfg._mapCfgs[_cityID]._mapName ?? "";
        }

       

        
    }
    #endregion

    [Header("解锁按钮")]
    public Text _unlockConst;
    public GameObject _unlockImg;
    public GameObject _zhehzao;
    public Text _unlockImageValue;
    public LevleAssetDownLoader _DownLoader;

    #region 检查进度状态
    void CheckState()
    {
        
        var _levelDataState = _levelData.GetLevelDataForID(_cityID);
        //判断宝箱状态
        var _threadhold = _mapCfg._mapCfgs[_cityID]._unlockThreshold;
        var _maxxxx = _mapCfg._mapCfgs[_cityID]._maxCount;
        // Only the two states before the reward is claimable are recomputed from the souvenir
        // count; any other saved state is reapplied as is. Example: threshold 5 and max 20 with 7
        // souvenirs gives AchievePurchasing, and with 20 gives Unaccalimed. The early return skips
        // the fallback below.
        if (_levelDataState.BoxState == RewardBoxState.ConditionsNotMet || _levelDataState.BoxState == RewardBoxState.AchievePurchasing)
        {
            if (_levelDataState.GetAlreadyGetSouvenirCount() >= _threadhold)
            {
                ChangeRewardState(RewardBoxState.AchievePurchasing);
                if (_levelDataState.GetAlreadyGetSouvenirCount() >= _maxxxx)
                {
                    ChangeRewardState(RewardBoxState.Unaccalimed);
                }
                return;

            }

        }

        // Fallback reapplies the saved state so the visuals match it.
        _curboxState = _levelDataState.BoxState;
        ChangeRewardState(_curboxState);


       


    }
    public bool IsCanGetReward()
    {
        // Relies on the enum's declared order: Unaccalimed and every value declared after it
        // return true.
        return _curboxState>= RewardBoxState.Unaccalimed;
    }
    void OpenBox(int _index)
    {
        // _boxInfoState is indexed with the same i, so it must be at least as long as _boxSatate,
        // and the chosen index must exist in both lists.
        for (int i = 0; i < _boxSatate.Count; i++)
        {
            _boxSatate[i].SetActive(false);
            _boxInfoState[i].SetActive(false);

        }
        _boxSatate[_index].SetActive(true);
        _boxInfoState[_index].SetActive(true);

    }
    void OpenPurchsingState(int _index)
    {
        for (int i = 0; i < _openPurchasingState.Count; i++)
        {
            _openPurchasingState[i].SetActive(false);

        }
        _openPurchasingState[_index].SetActive(true);

    }
    void FlashRewardSatate()
    {
        // Box index 0 covers ConditionsNotMet and AchievePurchasing, 1 is Unaccalimed and 2 is
        // Receive; the purchasing marker uses index 0 only for ConditionsNotMet.
        switch (_curboxState)
        {
            case RewardBoxState.ConditionsNotMet:
                OpenBox(0); OpenPurchsingState(0);
                break;
            case RewardBoxState.AchievePurchasing:
                OpenBox(0); OpenPurchsingState(1);
                
                break;
            case RewardBoxState.Unaccalimed:
                OpenBox(1); OpenPurchsingState(1);
                break;
            case RewardBoxState.Receive:
                OpenBox(2); OpenPurchsingState(1);
                break;
            default:
                break;
        }
    }

    public void ChangeRewardState(RewardBoxState _state)
    {
        _curboxState = _state;

        // Writes through to the city's level data entry, so other readers of that data see the new
        // state.
        _levelData.GetLevelDataForID(_cityID).BoxState= _state;
        FlashRewardSatate();
    }


    #endregion

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void ModuleStart (int cityid,ChooseLevelSvrollViewHelper _helper)
    {
        _Helper = _helper;
        _cityID = cityid;

        // All three backgrounds share the city sprite and are resized to its native size.
        _mainBg.overrideSprite= MonoSingleton<HallRoomSprite>.Instance.GetCityBg(_cityID);
        _mainBg.SetNativeSize();

        _mainBgLock.overrideSprite = _mainBg.overrideSprite;
        _mainBgLock.SetNativeSize();

        _downloadBg.overrideSprite= _mainBg.overrideSprite;
        _downloadBg.SetNativeSize();
    }

    public void CheckUnlockButtonShow()
    {
        // The button hides when the city ID exceeds the unlocked count. Example: with 2 cities
        // unlocked, city 2 gives 0 and stays enabled, while city 3 gives 1 and is disabled and
        // scaled to 0.
        if (_cityID-_hallData.GetAllUnlockCityCount() >= 1)
        {

            _unlockButton.interactable = false;
            _unlockButton1.interactable = false;

            _unlockButton.transform.DOScale(0, 0.3f).SetEase(Ease.InBack);
        }
        else
        {
            _unlockButton.interactable = true;
            _unlockButton1.interactable = true;

            _unlockButton.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
    }

    public void InitCityModule()
    {
        //获取引用
        _hallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _cityCfgData= MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        _mapCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _levelData= MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        // Unlike the other references, the player asset is fetched only once.
        _playerDataAsset = _playerDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;

        //点击事件赋值
        _clickButton.onClick?.RemoveAllListeners();
        // Listeners are removed before each add because InitCityModule runs again after every
        // unlock; otherwise each click would fire duplicate handlers.
        _clickButton.onClick.AddListener(Btn_Click);

        _unlockButton.onClick?.RemoveAllListeners();
        _unlockButton.onClick.AddListener(Btn_UnlodkCity);

        _unlockButton1.onClick?.RemoveAllListeners();
        _unlockButton1.onClick.AddListener(Btn_UnlodkCity);

        CheckUnlockButtonShow();

        // An open city missing from the unlocked list is Lock; a city that is not open becomes
        // NoOpne and skips the title, exploration and cost rendering.
        if (_hallData.GetCityIsOpen(_cityID))
        {
            if(!_hallData.AlreadyUnlockCitysIDs.Contains(_cityID))
            {
                ChangeState(LevleModuleState.Lock);
            }
            else
            {
                ChangeState(LevleModuleState.Unlock);
            }         
            //渲染条件
            //1 标题 
            SetTitle();
            //2探索度
            FlasgExplorValue();
            //渲染按钮状态
            FlashBtnState();
        }
        else
        {
            ChangeState(LevleModuleState.NoOpne);
        }

        //探索度相关
        if (_levleModuleState == LevleModuleState.Unlock)
        {
            // The reward box and purchasing marker exist only on unlocked cards.
            FlashOpenPurchsingValue();
        }


    }
    void ChangeState(LevleModuleState _state)
    {
        _levleModuleState = _state;
        FlashState();
    }

    void FlashState()
    {
        switch (_levleModuleState)
        {
            case LevleModuleState.Lock:

                _lockObj.gameObject.SetActive(true);
                _unLockObj.SetActive(false);
                _noOpenObj.SetActive(false);
                break;
            case LevleModuleState.Unlock:
                _lockObj.gameObject.SetActive(false);
                _unLockObj.SetActive(true);
                _noOpenObj.SetActive(false);

                break;
            case LevleModuleState.NoOpne:

                _lockObj.gameObject.SetActive(false);
                _unLockObj.SetActive(false);
                _noOpenObj.SetActive(true);
                break;
            default:
                break;
        }
    }
    private void Btn_Click()
    {
        if (_levleModuleState == LevleModuleState.Unlock)
        {
            // Opening the level window waits for the downloader's update check to call back;
            // clicks on locked or unopened cards do nothing.
            _DownLoader.CheckIsNeedUpdate(() =>
            {
                HallRoomBuilder.instance.GetLevelChooseWindow().OpenWinow(_cityID);
            });
            return;
            
        }

    }
    void FlasgExplorValue()
    {
        if(_levleModuleState == LevleModuleState.Unlock)
        {
            var _whateiedsldsd= MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID( _cityID);
            // Tweens the fill from its current value to the saved Exploration over 0.6 s and
            // updates the percent label on each step; a fill of 0.456 shows 46%.
            DOTween.To(()=> {
                return _explorVlaue.fillAmount;

                }, (xx)=> { _explorVlaue.fillAmount = xx; },_whateiedsldsd.Exploration, 0.6f).SetEase(Ease.Linear).OnUpdate(()=> { 
                    
                    _explorratio.text = (Math.Round(_explorVlaue.fillAmount * 100))+"%"; 
                    
                
                });


        }


    }

    #region 解锁


    private void Btn_UnlodkCity()
    {
        // Gold is checked before the state switch, so tip 20000 appears whenever gold is short,
        // whatever the card's state.
        var _const = _cityCfgData._cityCfgs[_cityID]._unlockCost;

        if(!_playerDataAsset.CheckGoldCountIsEnough(_const))
        {
            //提示金币不够了
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20000);
           return;
        }

        switch (_levleModuleState)
        {
            case LevleModuleState.Lock:
              var _valuevale=  MonoSingleton<CFGMananger>.Instance.GetDynamicText(30004,30006,30007);
             
              HallRoomBuilder.instance.GetTipsWindow().SetFont(_valuevale.Item2);   //将本地多语言的LevleText给到
              
              // The prompt is text one followed by the cost formatted through
              // HCUtils.ConventUnits_K. Confirming closes the tip and calls UnlockCity, which
              // checks order and gold again.
              HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(_valuevale.Item1[0]+HCUtils.ConventUnits_K(_const), false, true, _valuevale.Item1[2], _valuevale.Item1[1], () =>
                {
                    HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();

                    UnlockCity(_const);

                },null,true,true,true);

                break;
            default:
                
                break;
        }

        

    }

    void FlashBtnState()
    {
         var _const = _cityCfgData._cityCfgs[_cityID]._unlockCost;

        var _isEnough =  _playerDataAsset.CheckGoldCountIsEnough(_const);

        _unlockConst.text = HCUtils.ConventUnits_K(_const);

        _unlockImageValue.text = HCUtils.ConventUnits_K(_const);

        // With enough gold only the unlock image shows; otherwise the plain cost text and the
        // _zhehzao object show.
        _unlockConst.gameObject.SetActive(!_isEnough);
        _unlockImg.gameObject.SetActive(_isEnough);
        _zhehzao.gameObject.SetActive(!_isEnough);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        
    }

    public void UnlockCity(int _cost)
    {
        // Cities unlock in order: any ID above 0 needs ID - 1 already unlocked, else tip 20005 is
        // shown; city 0 skips this check.
        if (_cityID > 0 && !_hallData.AlreadyUnlockCitysIDs.Contains(_cityID - 1))
        {
            //弹提示
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20005);
            return;
        }

        // The city is added to the unlocked list before InitCityModule, which re-derives every
        // state from that list, and gold is deducted last. The helper resizes the scroll view
        // unless this is the last configured city.
        if(MonoSingleton<HallRoomService>.Instance.DetermineGoldsIsEnough(_cost))
        {
            ChangeState(LevleModuleState.Unlock);
            _hallData.AlreadyUnlockCitysIDs.Add(_cityID);
            if(_cityID< _cityCfgData._cityCfgs.Count-1)
            {
                _Helper.FlashContentSize();
                _Helper.FlashScrollViewVlaue();
            }
            InitCityModule();
            ShowFlashAllOrders();
            MonoSingleton<HallRoomService>.Instance.ChangeGold(-_cost, null, true);
        }
    }

    void ShowFlashAllOrders()
    {
        // The per-city flag limits the refresh-all-orders prompt to one showing per city, and it
        // is set before the window opens.
        if (!_levelData._AllLevelDatas[_cityID].IsShowCanFLashAllOrdersPanle)
        {
            _levelData._AllLevelDatas[_cityID].IsShowCanFLashAllOrdersPanle = true;
            var _cvalueText = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(30005, 30006);
            HallRoomBuilder.instance.GetTipsWindow().SetFont(_cvalueText.Item2);    //将本地多语言的LevleText给到
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(_cvalueText.Item1[0], false, true, "", _cvalueText.Item1[1], () =>
            {
                HallRoomBuilder.instance.GetOrderWindow(false).FlashAllOrdes_Public();
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
            }, null, false, false, true);
        }


    }












    #endregion






}
