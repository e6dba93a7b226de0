/*
 * One city card on the purchasing page, backed by a per-city record in PurchasingDataAsset.
 * InitCity wires the three buttons and sets the title and background. It hides the card when the
 * level's souvenir count is below the map config's unlock threshold; otherwise it loads the record
 * and applies its saved state. The card shows one of three states: UnLock (start button), Speeding
 * (a countdown tween toward the stored end timestamp) or Completed (receipt button, red point and
 * get count). Acceleration subtracts the full configured purchase time from the end timestamp; it
 * is free the first time and afterwards needs a completed ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;
using Spine.Unity;
/// <summary>
/// 代购城市脚本
/// </summary>
public class PurchasingCityModule : MonoBehaviour
{
    public Image _cityBg;

    public Text _infomationText;

    [Header("是否解锁")]

    public GameObject _lockObj;


    public GameObject _unLockObj;


    [Header("每次减少时间")]
    public int _perSlowTimeCount = 3600;

    public PurchasingCityState _purchasingCityState;
    public GameObject _unCompletedBg;
    public GameObject _completedBg;
    /// <summary>
    /// Position of this city's record in CityPurchasingDatas; FlashShowItem treats a negative value
    /// as having no record.
    /// </summary>
    public int _dataIndex { set; get; }
    [Header("按钮相关")]

    public Button[] _clickButtons;
    public Image _redPoint;
    public GameObject _adTvImage;

    public int _cityID;
    [Header("可代购物品")]
    public List<PuschasingShowItem> _showItems = new List<PuschasingShowItem>();
  

    [Header("时间")]

    public Text _timeTex;

    private Tween _timeTween;

    [Header("标题")]
    public Text _titleName;

    PurchasingWindow _purchasingWindow;

    PurchasingDataAsset _purchasingData;

    PurchasingCFGDataAsset _purchasingCfgData;

  
    LevelData _levelData;

    MapCFGDataAsset _mapCfg;

    /// <summary>
    /// Refers to an entry of _purchasingData.CityPurchasingDatas, so state and timestamp writes
    /// through it go straight into the save record.
    /// </summary>
    public CityPurchasingData _moduleData { get; private set; }

    [Header("新增背景和收货个数")]
    public Image _purchasingCityBg;
    public NicerOutline _NicerOutline;

    /// <summary>
    /// Needs at least three entries, indexed 0, 1 and 2 for the UnLock, Speeding and Completed
    /// outlines.
    /// </summary>
    public Color[] _colors;

   

    /// <summary>
    /// Sets the card's active state and also returns the comparison. For example, with a threshold
    /// of 10 and 9 souvenirs, the card is deactivated and the method returns false.
    /// </summary>
    bool FlashSelfIntiState()
    {
        if(_levelData.GetAlreadyGetSouvenirCount()>=_mapCfg._mapCfgs[_cityID]._unlockThreshold)
        {
            IsLock(false);
        }
        else
            IsLock(true);
        return _levelData.GetAlreadyGetSouvenirCount() >= _mapCfg._mapCfgs[_cityID]._unlockThreshold;
    }

    /// <summary>
    /// Locking deactivates the whole card GameObject rather than showing a lock overlay.
    /// </summary>
    void IsLock(bool _islock)
    {
        this.gameObject.SetActive(!_islock);
    }

    void SetIDAndTitle(int _id)
    {
        _cityID = _id;
        MapCFG _provinceCfg = _mapCfg._mapCfgs[_cityID];
        _titleName.font = CFGMananger.Instance.GetCurrentLanguageFont();
        // Uses the map name when the province name equals dynamic text 30073, and the province
        // name otherwise.
        _titleName.text = _provinceCfg._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).Item1) ?
            _provinceCfg._mapName : _provinceCfg._mapProvinceName;
        _purchasingCityBg.overrideSprite = HallRoomSprite.Instance.GetCityBg(_cityID);
    }

    /// <summary>
    /// Can be called again on the same card, which is how FlashModule refreshes it. All button
    /// listeners are removed before the three are added, so repeated calls don't stack handlers.
    /// </summary>
    public void InitCity(PurchasingWindow _window, PurchasingDataAsset _data, int _id)
    {
        for (int i = 0; i < _clickButtons.Length; i++)
        {
            int clckID = i;
            _clickButtons[clckID]?.onClick.RemoveAllListeners();
        }
        _clickButtons[0]?.onClick.AddListener(BtnAction_Purchasing);
        _clickButtons[1].onClick.AddListener(BtnAction_Accelerate);
        _clickButtons[2].onClick.AddListener(BtnAction_Receipt);
        _purchasingWindow = _window;
        _purchasingData = _data;
        // The map config is fetched once and kept across later calls.
        _mapCfg = _mapCfg ?? CFGMananger.Instance.GetGameCFG<MapCFGDataAsset>();
        SetIDAndTitle(_id);
        // Looks up the level by _cityID, so SetIDAndTitle must run first.
        _levelData = DataManager.Instance.BaseIDGetLevelData(_cityID);
        _purchasingCfgData = CFGMananger.Instance.GetGameCFG<PurchasingCFGDataAsset>();
        FlashSelfIntiState();
        _dataIndex = _data.GetCityIDIndex(_cityID);
        // Only a card with a non-negative id that passes the threshold loads its record and
        // applies the saved state; a hidden card keeps its previous _moduleData.
        if (_cityID>=0&&FlashSelfIntiState())
        {
            FlashShowItem();
            // By this point FlashShowItem has refreshed _dataIndex, possibly after creating the
            // record.
            ChangeState(_data.CityPurchasingDatas[_dataIndex].CityState);
        }
        _dataIndex = _data.GetCityIDIndex(_cityID); 
    }

    /// <summary>
    /// On first sight of a city, the record is created through UnlockOneCity. Then one show item is
    /// filled per purchasable id, so _showItems needs at least as many entries as
    /// CityPurchasingWoodIds. Entries past that count are only passed through Init.
    /// </summary>
    private void FlashShowItem()
    {
        for (int i = 0; i < _showItems.Count; i++)
        {
            _showItems[i].Init();
        }

        if (!_purchasingData.GetCityIsHaveData(_cityID))
        {
            _purchasingData.UnlockOneCity(_cityID);
        }

        _dataIndex = _purchasingData.GetCityIDIndex(_cityID);
       
        if(_dataIndex>=0)
        {
            _moduleData = _purchasingData.CityPurchasingDatas[_dataIndex];
        }

        for (int i = 0; i < _moduleData.CityPurchasingWoodIds.Count; i++)
        {
            int iid = _moduleData.CityPurchasingWoodIds[i];
            _showItems[i].SetData(_purchasingWindow._Sprites[iid]);
        }
    }

    /// <summary>
    /// Writes the state into _moduleData, which FlashShowItem must have loaded first.
    /// </summary>
    public void ChangeState(PurchasingCityState _changestate)
    {
        _purchasingCityState = _changestate;
        Debug.Log("改变状态==>" + _changestate);
        _moduleData.CityState= _purchasingCityState;
        FlashState();
    }

    public bool GetCityISCompletedCity()
    {
        if(_purchasingCityState==PurchasingCityState.Completed)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void ResetData()
    {
        _moduleData.ResetCityPurchasingData();
    }

    /// <summary>
    /// The red point and backgrounds are reset first, so only Completed turns them back on. Of the
    /// five texts, indices 0–2 are the state captions, and 3 and 4 wrap the get count.
    /// </summary>
    public void FlashState()
    {
        _redPoint.gameObject.SetActive(false);
        _unCompletedBg.SetActive(true);
        _completedBg.SetActive(false);
        ValueTuple<string[], Font> _valueFont = CFGMananger.Instance.GetDynamicText(30024,
            30025, 30026, 30027, 30028);
        _infomationText.font =_valueFont.Item2;
        _timeTex.font = _valueFont.Item2;
        switch (_purchasingCityState)
        {
            // Lock only hides the timer and leaves the buttons as they were.
            case PurchasingCityState.Lock:
                _timeTex.gameObject.SetActive(false);
                break;
            case PurchasingCityState.UnLock:
                IsLock(false);
                _clickButtons[0].gameObject.SetActive(true);
                _clickButtons[1].gameObject.SetActive(false);
                _clickButtons[2].gameObject.SetActive(false);
                _NicerOutline.effectColor = _colors[0];
                _infomationText.text = _valueFont.Item1[0];
                _timeTex.gameObject.SetActive(false);
                // Entering UnLock wipes the record through ResetCityPurchasingData and then
                // redraws the show items from it.
                ResetData();
                FlashShowItem();
                break;
            case PurchasingCityState.Speeding:
                IsLock(false);
                _clickButtons[0].gameObject.SetActive(false);
                _clickButtons[1].gameObject.SetActive(true);
                _clickButtons[2].gameObject.SetActive(false);
                _NicerOutline.effectColor = _colors[1];
                _infomationText.text = _valueFont.Item1[1];
                _timeTex.gameObject.SetActive(true);
                // The ad icon appears once the free speed-up has been used.
                _adTvImage.SetActive(!_purchasingData.IsFirstUseAddSpeed);
                // Starts or resumes the countdown from the stored end timestamp, or completes at
                // once if that time has passed.
                Puschasing();
                break;
            case PurchasingCityState.Completed:
                IsLock(false);
                _clickButtons[0].gameObject.SetActive(false);
                _clickButtons[1].gameObject.SetActive(false);
                _clickButtons[2].gameObject.SetActive(true);
                _NicerOutline.effectColor = _colors[2];
                _infomationText.text = _valueFont.Item1[2];
                _timeTex.gameObject.SetActive(true);
                // Reads as text 3, then the get count, then text 4.
                _timeTex.text = string.Format("{0}{1}{2}", _valueFont.Item1[3], _moduleData.CityPurchasingGetCount, _valueFont.Item1[4]);
                _redPoint.gameObject.SetActive(true);
                _unCompletedBg.SetActive(false);
                _completedBg.SetActive(true);
                RedPointControl.Instance.FlashAllRedPoint();
                break;
        }
    }

    private void BtnAction_Purchasing()
    {
        Debug.Log("开始采购");
        // An empty purchase list shows a tip and stops before the staff service is touched.
        if (_moduleData.CityPurchasingWoodIds.Count == 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow()
                  .ShowTipsPopUpsWindow(20010);
            return;
        }
      
        _purchasingWindow._puschasingStaffService.SetCityModule(this);

        _purchasingWindow._puschasingStaffService.Init(_cityID,_purchasingWindow);
    }

    private void BtnAction_Accelerate()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        Debug.Log("加速");

        // The first acceleration is free and clears the flag, so later ones go through an ad.
        if (_purchasingData.IsFirstUseAddSpeed)
        {
            _purchasingData.IsFirstUseAddSpeed = false;
            _timeTween?.Kill();
            // The whole configured purchase time is removed. For example, with 300 seconds left of
            // a 3600-second job, the end moves 3600 seconds back and the card completes at once.
            ReduceTheTime(_purchasingCfgData._purchasingCitys[_cityID]._purchasingTime);
        }
        else 
        {
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_sdjs", _cityID.ToString());
            EnterAD();
        }
    }

    private void BtnAction_Receipt()
    {
        _purchasingWindow.SingleGetWoods(_cityID);
    }
    private void EnterAD()
    {
        ADMgr.Instance.PlayAD(OnViewADCompleted, 2, _cityID);
    }

    /// <summary>
    /// 获取视频完成回调
    /// </summary>
    private void OnViewADCompleted(bool _f)
    {
        if (_f)
        {
            _timeTween?.Kill();
            ReduceTheTime(_purchasingCfgData._purchasingCitys[_cityID]._purchasingTime);
        }
    }

    public void SetPurchasingPersonCount(int _count, int _getcount)
    {
        _moduleData.CityPurchasingPersonCount = _count;
        _moduleData.CityPurchasingGetCount = _getcount;
    }

    /// <summary>
    /// Checktime guarantees an end timestamp. If the end is still ahead, a linear tween counts an
    /// int from the remaining seconds down to 0 over that many seconds, so it drops about one per
    /// second; for example, 90 seconds left gives 90 → 0 in 90 seconds, and the timer text is
    /// rewritten on each update.
    /// </summary>
    private void Puschasing()
    {
        _timeTween?.Kill();
        Checktime(out long _curtimestamp, out long _pointtimestamp);
        if (_pointtimestamp > _curtimestamp)//还没到
        {
            TimeSpan _allTime = HallTimeService.Instance.GetTwoTimestampTime(_curtimestamp, _pointtimestamp);
            int _allSeconds = (int)_allTime.TotalSeconds;
            _timeTween = DOTween.To(()=> {return _allSeconds; },
                                          xx => _allSeconds = xx, 
                                        0, _allSeconds)
                                    .SetEase(Ease.Linear)
                                    .OnUpdate(() =>
                                    {
                                        _timeTex.text = HallTimeService.Instance.GetTimeForSencend_H(_allSeconds);
                                    })
                                    .OnComplete(() =>
                                    {
                                        // -1 means no timed purchase, so the next Checktime starts
                                        // a fresh full duration from the current time.
                                        _moduleData.CityTimeStamp = -1;
                                        ChangeState(PurchasingCityState.Completed);
                                    });
        }
        else
        {
            _moduleData.CityTimeStamp = -1;
            ChangeState(PurchasingCityState.Completed);
        }
    }

    private void ReduceTheTime(int _reducetime)
    {
        _moduleData.CityTimeStamp -= _reducetime;
        Puschasing();
    }

    /// <summary>
    /// Returns the configured duration. When no end is stored (-1), it starts one now as the
    /// current timestamp plus the duration; for example, at 1000 with a duration of 3600, the end
    /// becomes 4600.
    /// </summary>
    public int Checktime(out long _curtimestamp, out long _pointtimestamp)
    {
        int _alltime = _purchasingCfgData._purchasingCitys[_cityID]._purchasingTime;
        _curtimestamp = HallTimeService.Instance.GetCurTimeStamp();

        if (_moduleData.CityTimeStamp == -1)
        {
            _moduleData.CityTimeStamp = _curtimestamp + _alltime;
        }

        _pointtimestamp = _moduleData.CityTimeStamp;
        return _alltime;
    }

    public void AddPurchasingCount()
    {
        _moduleData.CityPurchasingCount++;
    }
}
