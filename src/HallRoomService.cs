/*
 * Drives the hall scene. On Start it loads the hall, warehouse, level and recruitment save data,
 * restores the saved page (level choice or economic area), refreshes the daily sign-in state and
 * starts the staged new-player guide. Page switches all go through one ItemAni: PlayBack shows the
 * choose area and PlayShow shows the economic area, while the two canvases' sortingOrder decides
 * which one is on top. _HallData.HallRoomCurPage is the shared record of the current page; the
 * switch methods write it, and FlashHallCurPage reads it on the next Start. Several public methods
 * forward gold, stamina and affordability requests to PlayerInfoService.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HallRoomService : MonoSingleton<HallRoomService>
{


    #region 切换按钮
    [Header("切换按钮")]
    public Button _btn_EnterChooseArea;
    public Button _btn_EnterEconomicArea;

    #endregion
    //大厅进出动画
    private ItemAni _hallRoomAni;
    #region Canvas
    [Header("Cavas")]
    [Space(20)]
    public Canvas _chooseAreaCanvas;
    public Canvas _economicAreaCanvas;
    public Canvas _playerAreaCanvas;
    #endregion
    #region 数据控制
    [Header("数据控制")]
    public PlayerInfoService _PlayerInfoService;
    [HideInInspector]
    public HallDataAsset _HallData;
    private WareHourseDataAsset _hourseDataAsset;
    private LevelDataAsset _levelDataAsset;
    private RecuitmentDataAsset_New _recruitmentDataAsset;
    #endregion
    #region 外部引用
    [Header("外部引用")]
    public ChooseLevelsService _ChooseLevelsService;
    public EconomicAreaService _EconomicAreaService;
    public HallRoomDargHelper _HallRoomDargHelper;
    public HallRoomSprite _HallRoomSprite;
    #endregion


    #region Tips Icon



	[InspectorAddTileAndStyle("签到面板", "")]
	public DailySignInIcon signIn_Icon;


	[InspectorAddTileAndStyle("Vip面板", "")]
	public VipIconService vip_IconService;


    #endregion

    /// <summary>
    /// Compared with today's level-entry count in InitSignInInfo; with the default of 5, the panel
    /// can auto-open only once that count reaches 5.
    /// </summary>
    [InspectorLabelChangeAttribute("每日进入多少把后打开签到界面", true)]
    public int showSignInPanelPlayCount = 5;
    protected override void Awake()
    {
        base.Awake();
        // Clears every localization observer registered so far, in Awake, before this object's
        // Start runs.
        LocalizationController.ClearAllLObserver();
    }

    // Use this for initialization
    void Start()
    {
        // Set here, before InitSignInInfo reads it, so each Start allows the auto-open check
        // unless something turns it off first.
        isOpenDaliySign = true;


        // Init Data 

        _HallRoomSprite.InitSprite();

        _HallRoomDargHelper.Init();

        // The save assets must be loaded before FlashHallCurPage, which reads _levelDataAsset and
        // _HallData; the ?? forms below keep any reference already assigned.
        _HallData = DataManager.Instance.localSaveStruct.HallDataAsset;

        _hourseDataAsset = DataManager.instance.localSaveStruct.WareHourseDataAsset;

        _hallRoomAni = _hallRoomAni?? GetComponent<ItemAni>();

        _levelDataAsset = _levelDataAsset ?? DataManager.instance.localSaveStruct.LevelDataAsset;

        _recruitmentDataAsset = _recruitmentDataAsset ?? DataManager.instance.localSaveStruct.RecuitmentDataAssetNew;


        //按钮事件绑定
        _btn_EnterChooseArea.onClick?.AddListener(GoToChooseArea);
        // The lambda adapts the parameterless click event, passing null so no completion action
        // runs.
        _btn_EnterEconomicArea.onClick?.AddListener(() => { GoToEconomicArea(null); });

        // Ani初始设置子物体，保证大厅可视
        _hallRoomAni.Bron();
        
        // Buttons start enabled; the animated switches disable them only while their animation
        // runs.
        this.SwitchControl(true);
        // Runs before StartNewGuide, so the page is chosen from the guide flags as saved, before
        // StartNewGuide sets the next flag.
        FlashHallCurPage();

       
        Init();

        Singleton<AudioSourceManager>.Instance.PlayHallRoomBg();


        InitSignInInfo();

        StartNewGuide();
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
    }


    public bool isOpenDaliySign { get; set; }
    /// <summary>
    /// 处理签到
    /// </summary>
    private void InitSignInInfo()
    {
        // Today is formatted as yyyyMMdd and compared as a number, so this refresh runs on the
        // first Start of a later day. Month digits outrank day digits, so a new month or year
        // still compares larger.
        if (HCUtils.StringToInt(Singleton<HallTimeService>.Instance.GetCurDataTime().ToString("yyyyMMdd")) > HCUtils.StringToInt(MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastLogInTime))
        {
            Debug.Log($"{GetType()}: 刷新签到：Time:+{Singleton<HallTimeService>.Instance.GetCurDataTime()}");

            //刷新数据
            //刷新当日登录记录
			DataManager.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount	 = 0;
            //今日观看广告的次数
            DataManager.instance.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(0);
            //连续登录天数
			if (!Singleton<HallTimeService>.Instance.JudgeIsIntervalOneDay(HCUtils.StringTolong(DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInTime), Singleton<HallTimeService>.Instance.GetCurTimeStamp()))
			{
				Debug.Log("连续登录逻辑");
			} else
			{
				Debug.Log("非连续登录逻辑");
				// When JudgeIsIntervalOneDay returns true for the last sign-in stamp and now, the
				// consecutive-day streak restarts at zero; otherwise the streak is kept.
				DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays=0;
			}
			DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily=true;
			// Saved in the same yyyyMMdd form, so later Starts on the same day take the else
			// branch and skip the refresh.
			DataManager.Instance.localSaveStruct.PlayerDataAsset.LastLogInTime = Singleton<HallTimeService>.Instance.GetCurDataTime().ToString("yyyyMMdd");

			// From 30 sign-in days on, the cycle restarts: the day count goes to zero and all
			// seven reward flags are cleared.
			if (DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays >= 30)
			{
				DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays = 0;
				DataManager.Instance.localSaveStruct.PlayerDataAsset.ContineSignInIsGetReward = new List<bool> { false, false, false, false, false, false, false };
			}
		    
        }
        else
        {
            Debug.Log("今日非第一次进入游戏不刷新签到！");
        }
        // The icons are initialised after the refresh, so they see today's reset values.
        signIn_Icon.Init();
        vip_IconService.Init();

		// The refresh above zeroes the entry count, so on the first Start of a new day this test
		// passes only when the threshold is zero or less. The panel also needs the daily sign-in
		// flag and the third-entry guide step to be done.
		if ((DataManager.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount >= showSignInPanelPlayCount)
		&& DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily
            &&DataManager.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall)
		{
            if (isOpenDaliySign)
            {
                // VIP players get the VIP variant of the sign-in window; both variants open
                // through the same call.
                if (!DataManager.instance.localSaveStruct.vipDataAsset.IsOpenVip)
                {
                    HallRoomBuilder.instance.GetDailySignInWindow().BtnCLick_OpenWindow_MuteAudio();
                }
                else
                {
                    HallRoomBuilder.instance.GetDailySignInWindow_Vip().BtnCLick_OpenWindow_MuteAudio();
                }
            }
			
		}
    }

    /// <summary>
    /// Puts the economic canvas above the choose canvas; DownEnconomic is the reverse.
    /// </summary>
    public void UpEnconomic()
    {
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
    }

    public void DownEnconomic()
    {
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
    }

    private void Init()
    {

        _ChooseLevelsService.Init();

        _EconomicAreaService.Init();
    }

    /// <summary>
    /// 数据刷新需要回到当前页
    /// </summary>
    private void FlashHallCurPage()
    {
        //数据分析，只有在领取奖励前可跳转
        //因为领取奖励后会直接开关，开关后如果跳转会有遮挡问题
        if(_levelDataAsset.GetIsHaveRewardCity()&& _HallData.HallRoomCurPage == HallRoomCurPage.EconomicArea)
        {
            // A city with an unclaimed reward sends a saved economic page back to the choose page.
            _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
        }

        //新手引导强制回到开始页
        if (NewGuideMgr.instance != null)
        {
            // The guide overrides run after the reward rule and win over it. The first hall entry,
            // or a pending second entry, forces the economic area; a pending third entry forces
            // the choose area.
            if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall)
            {
                _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
            }
            else if (DataManager.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond && !DataManager.instance.localSaveStruct.NewGuideDataAsset.isSecondEnterHall)
            {
                _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
            }
            else if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall)
            {
                _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
            }
        }
        // A page value other than these two cases leaves the view as it is.
        switch (_HallData.HallRoomCurPage)
        {
            case HallRoomCurPage.ChooseArea:
                DirectGoToChooseArea();
                break;
            case HallRoomCurPage.EconomicArea:
                DirectGoToEconomicArea();
                break;
        }
    }

    #region 常规流程
    /// <summary>
    /// 去选关区域
    /// </summary>
    public void GoToChooseArea()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        // Raises the choose canvas at once, but the buttons stay locked until the animation
        // callback, so a second click cannot start another switch. The page is saved, and the
        // choose service re-initialised, only when the animation ends.
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
        SwitchControl(false);
        _hallRoomAni.PlayBack(() => {
            Debug.Log("play show over event!");
            _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
            SwitchControl(true);
            _ChooseLevelsService.Init();
        });
    }

    /// <summary>
    /// 去经济区域
    /// </summary>
    public void GoToEconomicArea(System.Action _action = null)
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        // Same pattern as GoToChooseArea; _action runs last, after the economic area has been
        // re-initialised.
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
        SwitchControl(false);
        //刷新可购买红点
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
        _hallRoomAni.PlayShow(() => {
            Debug.Log("play back over event!");
            _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
            SwitchControl(true);
            _EconomicAreaService.Init();
            _action?.Invoke();
        });
    }
    #endregion

    #region 只有动画，不需要视角过度
    /// <summary>
    /// Unlike GoToEconomicArea, this plays no button sound, locks no buttons and calls no service
    /// Init. The page is saved immediately, and the animation plays without a callback.
    /// </summary>
    public void DirectGoToEconomicArea()
    {
        _chooseAreaCanvas.sortingOrder = 0;
        _economicAreaCanvas.sortingOrder = 1;
        _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
        _hallRoomAni.PlayShow();
    }

    public void DirectGoToChooseArea()
    {
        _chooseAreaCanvas.sortingOrder = 1;
        _economicAreaCanvas.sortingOrder = 0;
        _HallData.HallRoomCurPage = HallRoomCurPage.ChooseArea;
        _hallRoomAni.PlayBack();
    }
    #endregion

    #region 回收

    private void OnDestroy()
    {
        // Removes the listeners added in Start.
        _btn_EnterChooseArea.onClick.RemoveAllListeners();
        _btn_EnterEconomicArea.onClick?.RemoveAllListeners();

    }
    #endregion

    /// <summary>
    /// 切换按钮
    /// </summary>
    /// <param name="_isopen"></param>
    private void SwitchControl(bool _isopen)
    {
        _btn_EnterChooseArea.interactable = _isopen;
        _btn_EnterEconomicArea.interactable = _isopen;
    }

    #region 测试用方法
    public void AddGold()
    {
        _PlayerInfoService.ChangeGoldCount(1000000);
    }
    #endregion


    public void ChangeGold(int _coldcount, System.Action _updateAction = null, bool _isPlayAudio = true)
    {
        _PlayerInfoService.ChangeGoldCount(_coldcount, _updateAction, _isPlayAudio);
    }

    public void ChangePhysicalStrength(int _coldcount)
    {
        // A negative amount goes through ChangePhysicalStrengthCount with 0 and false; zero and
        // positive amounts go through AddPS.
        if (_coldcount < 0)
        {
            _PlayerInfoService.ChangePhysicalStrengthCount(_coldcount, 0, false);
        }
        else
        {
            _PlayerInfoService.AddPS(_coldcount);
        }

    }

    /// <summary>
    /// 更改订单数量
    /// </summary>
    /// <param name="_count"></param>
    public void ChangeOrderCount(int _count)
    {
        // A negative count is logged and ignored; zero reaches AddOrderCountOutSide unchanged.
        if (_count < 0)
        {
            Debug.LogError("订单数量输入有误，请输入大于0的数");
            return;
        }
        HallRoomBuilder.instance.GetOrderWindow(true).AddOrderCountOutSide(_count);

    }

    /// <summary>
    /// 更改小人数量
    /// </summary>
    /// <param name="_count"></param>
    public void ChangeRecuritmentCount(int _count)
    {
        if (_count < 0)
        {
            Debug.LogError("小人数量输入有误，请输入大于0的数");
            return;
        }

        // Appends _count IDs, each drawn from 0 up to but not including the staff sprite count, so
        // InitSprite must already have filled that array; repeated IDs are allowed. For example,
        // with 3 and 10 sprites, three values between 0 and 9 are added.
        for (int i = 0; i < _count; i++)
        {
            int rand = UnityEngine.Random.Range(0, MonoSingleton<HallRoomSprite>.Instance._staffSprites.Length);
            _recruitmentDataAsset.AlreadyRecruitedPersonIDs.Add(rand);

        }
    }

    #region 外部依赖设置
    public bool DeterminePhysicalStrengthIsEnough(int _cost)
    {
        return _PlayerInfoService.DeterminePhysicalStrengthIsEnough(_cost);
    }

    public void KillSTTween()
    {
        _PlayerInfoService.KillBill();
    }


    public bool DetermineGoldsIsEnough(int _cost)
    {
        return _PlayerInfoService.DetermineGoldsIsEnough(_cost);
    }

    #endregion

    /// <summary>
    /// Enables or disables all three hall canvases together.
    /// </summary>
    public void HallAllCanvasControl(bool _isOpenAllCanvas)
    {
        _chooseAreaCanvas.enabled = (_isOpenAllCanvas);
        _economicAreaCanvas.enabled = (_isOpenAllCanvas);
        _playerAreaCanvas.enabled = (_isOpenAllCanvas);
    }

    public void FlashGoldVlaue(Vector3 _sourcesPos)
    {
        _PlayerInfoService.FlashGoldValue(_sourcesPos);
    }

    public void FlashPsValue(Vector3 _sourcesPos)
    {
        _PlayerInfoService.FlashPSVlaue(_sourcesPos);
    }

    #region 新手引导控制
    protected void StartNewGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            // At most one guide step starts per call. Each flag is set before StartGuide, so the
            // same step is not started again on the next Start.
            if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall)
            {
                DataManager.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall = true;
                DataManager.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide1=true;
                DataManager.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2=true;
                NewGuideMgr.instance.StartGuide(1, null);
            }
            else if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isSecondEnterHall)
            {
                // The second step waits until isEnterDHSecond is set; until then the method
                // returns, and the third step is never reached.
                if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
                {
                    return;
                }
                DataManager.instance.localSaveStruct.NewGuideDataAsset.isSecondEnterHall = true;
                NewGuideMgr.instance.StartGuide(2, null);
            }
            else if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall)
            {
                DataManager.instance.localSaveStruct.NewGuideDataAsset.isThirdEnterHall = true;
                NewGuideMgr.instance.StartGuide(3, null);
              

            }
        }
        else
        {
            HCUtils.DLog("当前场景无新手指引");
        }
    }

    /// <summary>
    /// 开启代购介绍
    /// </summary>
    public void StartDaiGouGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isIntroduceDaigou)
            {
                // Shows the choose area directly before guide 5 starts; the flag makes this a
                // one-time introduction.
                DirectGoToChooseArea();
                DataManager.instance.localSaveStruct.NewGuideDataAsset.isIntroduceDaigou = true;
                NewGuideMgr.instance.StartGuide(5, null);
            }
        }
        else
        {
            HCUtils.DLog("当前场景无新手指引");
        }
    }

    /// <summary>
    /// 开启仓库介绍
    /// </summary>
    public void StartWareHourseGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            // One-time introduction: guide 4 starts only while this flag is still false.
            if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterWareHourse)
            {
                DataManager.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterWareHourse = true;
                NewGuideMgr.instance.StartGuide(4, null);
            }
        }
    }

    /// <summary>
    /// 开启领取奖励介绍
    /// </summary>
    public void StartGetBoxGuide(int cityID)
    {
        if (NewGuideMgr.instance != null)
        {
            if (!DataManager.instance.localSaveStruct.NewGuideDataAsset.isGetBox)
            {
                // Only the first level module whose _cityID matches is wired as the LEVEL_BOX_GET
                // navigation node; if no city matches, nothing happens.
                for (int i = 0; i < _ChooseLevelsService.GetLevelMoudleServices.Count; i++)
                {
                    LevleModuelService _levelModuleService = _ChooseLevelsService.GetLevelMoudleServices[i];
                    if (_levelModuleService._cityID == cityID)
                    {
                        // Any exception while wiring the node is swallowed. If it is thrown before
                        // isGetBox is set, the flag stays false, so a later call tries again; the
                        // loop stops at the first match either way.
                        try
                        {

                            NewGuideNavNode _questnavnode = _levelModuleService._getRewardButton.GetComponent<NewGuideNavNode>();
                            _questnavnode.guideName = GuideNavNodeName.LEVEL_BOX_GET;
                            NewGuideNavNode.AddNavNodeInDic(_questnavnode.guideName, _questnavnode);
                            _HallData.HallRoomCurPage = HallRoomCurPage.EconomicArea;
                            DataManager.instance.localSaveStruct.NewGuideDataAsset.isGetBox = true;
                            NewGuideMgr.instance.StartGuide(6, null);
                        }
                        catch { }
                        break;
                    }
                }
                
            }
        }
    }
    #endregion
}
