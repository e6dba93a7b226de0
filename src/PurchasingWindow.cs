/*
 * Drives the city purchasing hall window. On init it pulls save-data and config assets from
 * singletons, hands the purchasing data to each page service, and refreshes the warehouse capacity
 * bar and the open/closed panel. The one-click button and per-city claims both collect completed
 * city IDs from the pages and pass them to the receipt sub-window; when there are none, they show
 * tip 20004 instead. GetBaseCount maps a count onto a city's ability-growth table. Most members
 * read assets that InitWindow assigns, so it has to run first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PurchasingWindow : HallWindowBase
{

    [Space(20)]
    public PurchasingCityScrollViewHelper _helper;
    /// <summary>
    /// Each page receives this window and the purchasing data in InitPages, and is asked for its
    /// completed city IDs when claiming.
    /// </summary>
    public List<PurchasingPageService> _pages;

    [Space(20)]
    public Button _oneClickButton;

    /// <summary>
    /// 代购军窗口
    /// </summary>
    [Header("Windows")]
    [Space(20)]
    public OneClickReceiptWindow _oneClickReceiptWindow;//一键领取
    public InsufficientBackpackWindow _insufficientBackpackWindow;//背包不足
    public PuschasingStaffService _puschasingStaffService;//员工信息

    /// <summary>
    /// 当前的日常代购信息
    /// </summary>
    public PurchasingDataAsset _purchasingData { get; private set; }
    /// <summary>
    /// Set from HallRoomBuilder in InitWindow rather than to this, and forwarded to the receipt
    /// sub-window on every claim.
    /// </summary>
    public PurchasingWindow _purchasingWindow { get; private set; }
    /// <summary>
    /// 当前所有完成的CityID
    /// </summary>
    public List<PurchasingCityModule> _allConpleteModule { get; private set; }

    #region Config
    public WareHourseDataAsset _hourseDataAsset { get; private set; }
    public MapCFGDataAsset _MapCfgDataAsset { get; private set; }

    /// <summary>
    /// 代购城市Sprite
    /// </summary>
    [Header("数据")]
    public Sprite[] _Sprites;
    //AllCityData；
    public PurchasingCFGDataAsset _purchasingCfgData;

    /// <summary>
    /// 代购员数据
    /// </summary>
    public HallDataAsset _HallDataAsset { get; private set; }
    #endregion
    [Header("仓库信息显示")]
    public Image _slider;
    public Text _sliderinfo;
    public Text _levleInfo;
    public GameObject _fullSlider;
    /// <summary>
    /// Shows the open panel when any city has reached UnLock or a later state, otherwise the closed
    /// panel; it reads _purchasingData, so it only works after InitWindow.
    /// </summary>
    private void FlashObj()
    {
        if (IsOpenPage())
        {
            _openObj.SetActive(true);
            _closeObj.SetActive(false);
        }
        else
        {
            _openObj.SetActive(false);
            _closeObj.SetActive(true);
        }
    }
    private bool IsOpenPage()
    {
        for (int i = 0; i < _purchasingData.CityPurchasingDatas.Count; i++)
        {
            // The states are compared as integers, so every state declared at or after UnLock
            // counts as open; an empty city list keeps the closed panel showing.
            if ((int)_purchasingData.CityPurchasingDatas[i].CityState>=(int)PurchasingCityState.UnLock)
            {
                return true;
            }
        }
        return false;
    }
    [Header("未开启代购条件")]
    public GameObject _closeObj;//未开启代购功能
    public GameObject _openObj;

    public void FlahsWareInfo()
    {
        // Fetches two localized strings by ID together with a font; Item1 holds the texts in
        // request order and Item2 the font applied to both labels.
        var v= MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30016, 30053 });
        _sliderinfo.font = _levleInfo.font = v.Item2;
        // Reads as the first text followed by used/capacity, for example 12/40.
        _sliderinfo.text = v.Item1[0] + _hourseDataAsset.WarehourseUseCount() + "/" + _hourseDataAsset.WarehourseCount;
        // The stored warehouse level is shown one higher, so level 0 is displayed as LV1.
        _levleInfo.text = string.Format("{0} <color=#F2B31F>LV{1}</color>", v.Item1[1], _hourseDataAsset.WarehourseLevel + 1);
        // Tweens the fill over 0.3 s to used divided by capacity; the float cast keeps the
        // division fractional, so 12 of 40 gives 0.3 rather than 0.
        DOTween.To(() => _slider.fillAmount, xx => _slider.fillAmount = xx, (float)_hourseDataAsset.WarehourseUseCount() / _hourseDataAsset.WarehourseCount, 0.3f);
        // The full indicator appears once usage reaches or passes capacity.
        _fullSlider.gameObject.SetActive(_hourseDataAsset.WarehourseUseCount() >= _hourseDataAsset.WarehourseCount);

    }

    protected override void InitWindow()
    {
        base.InitWindow();
        _Sprites = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        _purchasingData = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        _purchasingWindow = HallRoomBuilder.instance.GetPurchasingWindow();
        //Config
        _hourseDataAsset = _hourseDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        _MapCfgDataAsset = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _allConpleteModule = _allConpleteModule ?? new List<PurchasingCityModule>();
        _purchasingCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<PurchasingCFGDataAsset>();
        _HallDataAsset = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        // Both sub-windows are closed first so a reopened window starts without a leftover claim
        // or backpack prompt.
        _oneClickReceiptWindow.BtnClick_CloseWindow();//一键领取
        _insufficientBackpackWindow.BtnClick_CloseWindow();//背包不足        
        //Flash Page的内容
        InitPages();
        //背包数显示
        FlahsWareInfo();
        // Runs after InitPages and the warehouse refresh; like them, it depends on the assets
        // assigned above.
        FlashObj();

    }
    private void InitPages()
    {
        for (int i = 0; i < _pages.Count; i++)
        {
            _pages[i].InitPage(this, _purchasingData);
        }
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        // Paired with RemoveAllListeners in ReleaseWindow; each capture adds one listener, so the
        // two must stay balanced or a click would claim more than once.
        _oneClickButton.onClick?.AddListener(OneClickGetAllWoods);
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _oneClickButton.onClick?.RemoveAllListeners();
        _insufficientBackpackWindow.BtnClick_CloseWindow();//背包不足        
        _oneClickReceiptWindow.BtnClick_CloseWindow();//一键领取
        _puschasingStaffService.BtnClick_CloseWindow();
    }
    /// <summary>
    /// 获取所有完成的页面,用户一键领取城市代购
    /// </summary>
    /// <returns></returns>
    private List<int> GetALlCompletedCityIDs()
    {
        // Concatenates every page's completed city IDs in page order, skipping pages that return
        // null; GetCompletedCity is called once for the check and again for the list.
        List<int> dealData = new List<int>();
        for (int i = 0; i < _pages.Count; i++)
        {
            if (_pages[i].GetCompletedCity() != null)
                dealData.AddRange(_pages[i].GetCompletedCity());
        }
        return dealData;
    }
    private List<int> GetALlCompletedCityIDsSingle(int _cityid)
    {
        // Same as the all-cities version, but each page is asked only about the given city ID.
        List<int> dealData = new List<int>();
        for (int i = 0; i < _pages.Count; i++)
        {
            if (_pages[i].GetCompletedCitySingle(_cityid) != null)
                dealData.AddRange(_pages[i].GetCompletedCitySingle(_cityid));
        }
        return dealData;
    }
    /// <summary>
    /// Asks every page in _pages to run CompletedCityModuel; this window keeps no state of its own
    /// here.
    /// </summary>
    public void ChnageAllCompleteCity()
    {
        for (int i = 0; i < _pages.Count; i++)
        {
            _pages[i].CompletedCityModuel();
        }
    }
    /// <summary>
    /// 一键领取所有可以领取的订单
    /// </summary>
    public void OneClickGetAllWoods()
    {
        // When nothing is completed, plays the button sound and shows tip 20004 instead of opening
        // the receipt window; otherwise the ID list is built a second time for InitData.
        if(GetALlCompletedCityIDs().Count==0)
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20004);
            return;
        }
        // The statistics event is recorded only when there is something to claim.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_yjsh");
        _oneClickReceiptWindow.InitData(GetALlCompletedCityIDs(), _purchasingData, _purchasingWindow);
    }
    public void SingleGetWoods(int _cityID)
    {
        // Same flow as the one-click claim, limited to one city ID, but with no button sound or
        // statistics event.
        if (GetALlCompletedCityIDsSingle(_cityID).Count == 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20004);
            return;
        }
        _oneClickReceiptWindow.InitData(GetALlCompletedCityIDsSingle(_cityID), _purchasingData, _purchasingWindow);

    }
    /// <summary>
    /// Picks an entry of the city's _prchasingAbilityGrowth list by tens of _allcount. The division
    /// is integer, so RoundToInt already receives a whole number, and any index at or past the last
    /// one is clamped to the last entry. With 5 entries, 37 gives index 3, and 55 gives 5, which is
    /// clamped to index 4.
    /// </summary>
    public int GetBaseCount(int _allcount,int _cityID)
    {
        int val = Mathf.RoundToInt(_allcount / 10);
        int controlCount = _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth.Count;

        if (val >= (controlCount - 1))
        {
            //溢出按最大算 
            return _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth[controlCount - 1];
        }
        else
        {
            return _purchasingCfgData._purchasingCitys[_cityID]._prchasingAbilityGrowth[val];
        }
    }
}
