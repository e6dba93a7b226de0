/*
 * Runs the warehouse panel. It reads the saved warehouse data and the config tables, shows the
 * level, used and total capacity and a fill bar, and writes the info text for a chosen specialty.
 * Upgrading opens a confirm dialog whose callback charges gold and sets the total capacity from
 * the next level's config entry. One-key selling opens a dialog that leads to a rewarded ad; when
 * the ad succeeds, each specialty returned by GetOrderNotRequiredIDs is deducted and paid at its
 * selling price. Button listeners are added in CaptureWindow and removed in ReleaseWindow.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 仓库面板
/// </summary>
public class WareHourseWindow : HallWindowBase
{
    [Header("页面生成帮助")]
    [Space(20)]
    public WareHoursePagesHelper _helper;

    /// <summary>
    /// 当前仓库数据
    /// </summary>
    public WareHourseDataAsset
        _wareHourseData
    { get; private set; }

    /// <summary>
    /// 水豚图片组
    /// </summary>
    public Sprite[]
        _Sprites
    { get; private set; }

    [Header("界面")]
    public Text
        _nextLevelInfo,//下一级信息
        _countRatio;//容量显示
    public Image _countRatioVisualization;//容量进度条
    public Image _fullSlider;

    //升级界面
    public Text
        _nextLevelCost,//升级所需花费
        _titleLevel;//标题等级

    //库存

    public WareHourseWoodInfoService _WoodInfo;

    [Header("按钮")]
    public Button
        _levelButton;//升级按钮

    [Header("一键甩卖按钮")]
    public Button _oneKeySellButton;

    private WareHourseCFGDataAsset
        _hourseCfgData;

    //特产列表数据
    private SpecialtyCFGDataAsset
        _specialtyCfgData;

    //地图列表数据
    private MapCFGDataAsset
        _mapCfgData;

    [Header("临时特产")]
    [HideInInspector]
    public WareWoodModule
        _tempModule;

    [Header("二级面板")]
    public WareHourseDeleteWindow
        _HourseDeleteWindow;

    //激励视频对应的金币奖励数量
    [Header("金币提示")]
    public Text _goldValue;

    /// <summary>
    /// Gold value shown on this panel. ShowWareHourseGoldValue tweens it, and SetGoldVaule resyncs
    /// it from the player info service.
    /// </summary>
    private int _curGoldVlaue;



    /// <summary>
    /// 设置第二层金币值
    /// </summary>
    public void SetGoldVaule()
    {
        // Copies both the numeric value and the label text from the hall's player info, so this
        // label matches the hall display.
        _curGoldVlaue = HallRoomService.Instance._PlayerInfoService._curshowGoldCount;
        _goldValue.text = HallRoomService.Instance._PlayerInfoService._goldCount.text;
    }

    /// <summary>
    /// 数值变化显示
    /// </summary>
    /// <param name="_changecount"></param>
    private void ShowWareHourseGoldValue(int _changecount)
    {
        // Counts the local value up or down over 0.3 s and rewrites the label on each update. For
        // example, 500 with a change of 120 counts to 620, after which SetGoldVaule replaces it
        // with the hall's values.
        DOTween.To(
            () => _curGoldVlaue,
            xx => _curGoldVlaue = xx,
            _curGoldVlaue + _changecount,
            0.3f
            ).OnUpdate(() =>
            {
                _goldValue.text = _curGoldVlaue.ToString();
            }).OnComplete(() =>
            {
                SetGoldVaule();
            });
    }


    /// <summary>
    /// The data and config fields are assigned before the helper and refresh steps run, because
    /// InitWareCount and FlashLevelAndCount index into them.
    /// </summary>
    protected override void InitWindow()
    {
        base.InitWindow();

        //仓库数据加载  
        _wareHourseData = DataManager.Instance.localSaveStruct.WareHourseDataAsset;

        //特产列表数据
        _specialtyCfgData = CFGMananger.Instance.GetGameCFG<SpecialtyCFGDataAsset>();

        //地图列表数据
        _mapCfgData = CFGMananger.Instance.GetGameCFG<MapCFGDataAsset>();

        //存储数据
        _hourseCfgData = CFGMananger.Instance.GetGameCFG<WareHourseCFGDataAsset>();

        //游戏中的材质
        _Sprites = HallRoomSprite.Instance._specialtySprites;

        //刷新2个页面的显示
        _helper.InitHelper(this);

        //首次初始化化仓库商品
        InitWareCount();

        // Drops any specialty held over from an earlier opening.
        _tempModule = null;

        //刷新等级和仓储的数量
        FlashLevelAndCount();

        //初始化清除UI内容
        _WoodInfo.ClearContent();

        //替代InitContent
        _helper.ClickFingerPageItemModule(0);

        //金币显示
        SetGoldVaule();

        //开启仓库新手引导
        HallRoomService.Instance.StartWareHourseGuide();
    }

    /// <summary>
    /// 首次初始化
    /// </summary>
    private void InitWareCount()
    {
        // -1 marks a capacity that was never set, and it then takes the current level's capacity.
        // For example, level 0 reads _wareHourseCfgs[0]._warehouseCapacity.
        if (_wareHourseData.WarehourseCount == -1)
        {
            _wareHourseData.WarehourseCount = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._warehouseCapacity;
        }
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        // The null-conditional skips a button that is not assigned.
        _levelButton?.onClick.AddListener(Bnt_CallTipsWindow);
        _oneKeySellButton?.onClick.AddListener(Btn_OneKeySell);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _levelButton?.onClick.RemoveAllListeners();
        _oneKeySellButton?.onClick.RemoveAllListeners();
        // Resetting the fill makes the next opening animate the bar up from empty.
        _countRatioVisualization.fillAmount = 0;
    }

    /// <summary>
    /// 设置InfoUI内容
    /// </summary>
    /// <param name="_woodId"></param>
    /// <param name="_module"></param>
    public void SetWoodInfo(int _woodId, WareWoodModule _module)
    {
        // The specialty id indexes the specialty table directly, and its cityBelongSpecialty
        // indexes the map table.
        SpecialtyCFG _cfg = _specialtyCfgData._SpecialtyCfgs[_woodId];

        MapCFG provName = _mapCfgData._mapCfgs[_cfg.cityBelongSpecialty];

        // GetDynamicText returns the texts for the ids, in order, as Item1 and the font to use as
        // Item2.
        var _textInfo = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30017, 30018, 30054 });

        _WoodInfo.SetFont(_textInfo.Item2);
        // When the map's province name equals dynamic text 30073, the map name is shown instead of
        // the province name.
        _WoodInfo.SetInfo(_module, this,
                $"<color=#FF4500>{_textInfo.Item1[0]}</color>" +
                $"{ _cfg.specialtyName}" +
                $"        <color=#FF4500>{_textInfo.Item1[1]}</color>" +
                $"{(provName._mapProvinceName.Equals(MonoSingleton<CFGMananger>.Instance.GetDynamicText(30073).Item1) ? provName._mapName : provName._mapProvinceName)}" +
                $"\n<color=#FF4500>{_textInfo.Item1[2]}</color>" +
                $"{_cfg.specialtyDescription}"
                );
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    public void FlashWareHourse()
    {
        //初始化内容
        _WoodInfo.ClearContent();

        // Repeats the refresh steps of InitWindow without reloading the data or the config tables.
        _helper.InitHelper(this);

        FlashLevelAndCount();

        _helper.ClickFingerPageItemModule(0);
    }

    /// <summary>
    /// 刷新等级和仓库容量
    /// </summary>
    private void FlashLevelAndCount()
    {
        var _textInfo = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30053, 30055, 30056, 30057, 30058, 30016 });

        _titleLevel.font = _nextLevelInfo.font = _countRatio.font = _textInfo.Item2;
        // Levels are stored from 0, so level 0 is shown as LV1.
        _titleLevel.text = $"{_textInfo.Item1[0]} <color=#F2B31F>LV{_wareHourseData.WarehourseLevel + 1}</color>";

        //至满级时
        if (_wareHourseData.WarehourseLevel >= _hourseCfgData._wareHourseCfgs.Count - 1)
        {
            _nextLevelInfo.text = _textInfo.Item1[1];

            _nextLevelCost.text = _textInfo.Item1[2];
        }  //还未满级时
        else
        {
            // Shows the next entry's capacity and the current entry's cost. From level 2, the cost
            // is _wareHourseCfgs[2]._UpgradeCost and the new capacity is that of entry 3.
            _nextLevelInfo.text = _textInfo.Item1[3] + _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel + 1]._warehouseCapacity;

            _nextLevelCost.text = HCUtils.ConventUnits_K(_hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost);
        }

        _countRatio.text = _textInfo.Item1[5] + WareHourseAlreadyOccupied() + "/" + WareHourseAllCount();

        // Tweens the bar over 0.3 s toward used/total. The float cast keeps the ratio fractional,
        // so 30 of 40 gives 0.75 instead of integer 0.
        DOTween.To(
            () => _countRatioVisualization.fillAmount,
            xx => _countRatioVisualization.fillAmount = xx,
            WareHourseAlreadyOccupied() / (float)WareHourseAllCount(),
            0.3f
            ).OnComplete(() =>
            {
            });

        // The full marker uses the same test as DetermineWareHourseIsFull.
        _fullSlider.gameObject.SetActive(WareHourseAlreadyOccupied() >= WareHourseAllCount());
    }

    /// <summary>
    /// 外部跳转时进行刷新
    /// </summary>
    /// <param name="_outlevle"></param>
    /// <param name="_rongliang"></param>
    /// <param name="_slider"></param>
    private void FlashOutInfo(Text _outlevle, Text _rongliang, Image _slider)
    {
        // Fills labels passed in by the caller; here the level is shown as stored, without the +1
        // used in the title.
        var _textInfo = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30058, 30059 });

        _outlevle.font = _rongliang.font = _textInfo.Item2;
        _outlevle.text = _textInfo.Item1[0] + _wareHourseData.WarehourseLevel;
        _rongliang.text = _textInfo.Item1[1] + WareHourseAlreadyOccupied() + "/" + WareHourseAllCount();

        DOTween.To(
            () => _slider.fillAmount,
            xx => _slider.fillAmount = xx,
            WareHourseAlreadyOccupied() / (float)WareHourseAllCount(),
            0.3f
            );
    }


    /// <summary>
    /// 判断当前仓库是否到已满容量
    /// </summary>
    /// <returns></returns>
    public bool DetermineWareHourseIsFull()
    {
        return WareHourseAlreadyOccupied()
            >= WareHourseAllCount();
    }

    /// <summary>
    /// 仓库剩余容量
    /// </summary>
    /// <returns></returns>
    public int WareHourseRemainingAmount()
    {
        // Negative when the stored items exceed the total capacity.
        return WareHourseAllCount() - WareHourseAlreadyOccupied();
    }

    /// <summary>
    /// 仓库已占用容量
    /// </summary>
    /// <returns></returns>
    public int WareHourseAlreadyOccupied()
    {
        int _occupied = 0;
        // Occupied space is the sum of every entry in CurObtainWoodsCount, whatever the specialty.
        for (int i = 0; i < _wareHourseData.CurObtainWoodsCount.Count; i++)
        {
            _occupied += _wareHourseData.CurObtainWoodsCount[i];
        }
        return _occupied;
    }

    public int WareHourseAllCount()
    {
        return _wareHourseData.WarehourseCount;
    }

    /// <summary>
    /// 升级按钮调用弹窗
    /// </summary>
    private void Bnt_CallTipsWindow()
    {
        //获得升级所需费用
        int _curClickNeedMoney = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost;

        //如果已到达仓库等级满级
        if (_wareHourseData.WarehourseLevel >= _hourseCfgData._wareHourseCfgs.Count - 1)
        {
            // Clamps a stored level above the top back to the last index before showing the
            // max-level tip.
            _wareHourseData.WarehourseLevel = _hourseCfgData._wareHourseCfgs.Count - 1;

            //增加满级弹窗提示
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20008);
        }
        else
        {
            var _textInfo = CFGMananger.Instance.GetDynamicText(new int[] { 30060, 30006, 30007 });
            //发送弹窗
            HallRoomBuilder.instance.GetTipsWindow().SetFont(_textInfo.Item2);
            // Btn_Level is passed as the dialog's callback, so the upgrade runs only from this
            // dialog.
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(
                _textInfo.Item1[0] + HCUtils.ConventUnits_K(_curClickNeedMoney),
                false,
                true,
                _textInfo.Item1[2],
                _textInfo.Item1[1],
                Btn_Level);
        }
    }

    /// <summary>
    /// 一键甩卖
    /// </summary>
    private void Btn_OneKeySell()
    {
        // With nothing to sell, a tip is shown and no dialog or ad follows.
        if (_wareHourseData.GetOrderNotRequiredIDs().Count <= 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20017);

            return;
        }

        //统计埋点
        MonoSingleton<StatisticsMgr>.Instance.SetEvent(YMPoint.cangku_qcsm);

        //播放金币背景动画
        _HourseDeleteWindow.InitAddGoldEffect();

        TipsWindow _window = HallRoomBuilder.instance.GetTipsWindow();

        var _textInfo = CFGMananger.Instance.GetDynamicText(new int[] { 30061, 30007, 30062 });
        _window.SetFont(_textInfo.Item2);
        // One action only closes the dialog; the other closes it and then starts the rewarded ad.
        _window.OpenTipsWindow(_textInfo.Item1[0],
            true,
            true,
            _textInfo.Item1[2],
            _textInfo.Item1[1],
            _window.BtnClick_CloseWindow,
            () =>
            {
                _window.BtnClick_CloseWindow();

                EnterAD();
            },
            false);
    }

    private void EnterAD()
    {
        ADMgr.Instance.PlayAD(OnViewAdCompletd, AdCompletdType.Jiuling, AdPointType._langanqi);
    }

    /// <summary>
    /// 激励广告结束
    /// </summary>
    private void OnViewAdCompletd(bool _f)
    {
        // A false result leaves the stock and gold unchanged.
        if (_f)
        {
            int _reward = 0;

            var _specialInfoData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();

            List<int> _specialties = _wareHourseData.GetOrderNotRequiredIDs();

            //算出价格
            for (int i = 0; i < _specialties.Count; i++)
            {
                // The count deducted for each id comes back in _allCount, and the reward adds
                // price times that count. For example, a price of 50 with 3 items gives 150.
                _wareHourseData.DeductItemsSingleAllCount(_specialties[i], out int _allCount);

                if (_allCount > 0)
                {
                    _reward += (_specialInfoData._SpecialtyCfgs[_specialties[i]].specialtySellingPrice) * _allCount;
                }
            }

            //刷新页面
            FlashWareHourse();

            //数值变化
            HallRoomService.Instance.ChangeGold(_reward);

            // ChangeGold has already credited the reward by this point. This panel's own label
            // only counts up to it through ShowWareHourseGoldValue when the dialog's action runs,
            // after the coin sound and effect.
            TipsWindow _window = HallRoomBuilder.instance.GetTipsWindow();

            var _textInfo = CFGMananger.Instance.GetDynamicText(new int[] { 30063, 30006 });
            _window.SetFont(_textInfo.Item2);
            _window.OpenTipsWindow(_textInfo.Item1[0] + "+" + HCUtils.ConventUnits_K_1(_reward),
                false,
                true,
                "",
                _textInfo.Item1[1],
                () =>
                {
                    Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
                    _HourseDeleteWindow.PlayAddGoldEffect();
                    ShowWareHourseGoldValue(_reward);
                    _window.BtnClick_CloseWindow();
                });
        }
    }

    /// <summary>
    /// 更新等级
    /// </summary>
    private void Btn_Level()
    {
        //获得升级所需费用
        int _curClickNeedMoney = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._UpgradeCost;

        // The level and capacity rise, and the cost is charged, only when gold is enough.
        if (HallRoomService.Instance.DetermineGoldsIsEnough(_curClickNeedMoney))
        {
            MonoSingleton<StatisticsMgr>.Instance.SetEvent(YMPoint.cangku_sjcs);
            _wareHourseData.WarehourseLevel += 1;

            int _addCount = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._warehouseCapacity;

            // The total capacity is replaced by the new level's capacity, not added to it.
            _wareHourseData.WarehourseCount = _addCount;

            MonoSingleton<StatisticsMgr>.Instance.SetEvent(YMPoint.cangku_sj_n, _wareHourseData.WarehourseLevel.ToString());

            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20009);

            // SetGoldVaule is passed so this panel's gold label is resynced after the charge.
            HallRoomService.Instance.ChangeGold(-_curClickNeedMoney, SetGoldVaule, true);
        }

        // These run whether or not the gold was enough, so with too little gold the dialog just
        // closes and the display is redrawn unchanged.
        FlashLevelAndCount();
        HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
    }
}
