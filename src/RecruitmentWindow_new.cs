/*
 * Runs a recruitment window with two timers kept in the saved recruitment asset: a refill
 * countdown that adds pending interviewees and a renew cooldown. InitWindow loads the save and
 * config assets, copies the config values, and resumes both timers from their stored deadlines. It
 * also resets the daily renew allowance when the date has changed and shows either the unlocked or
 * the locked view. The interview button spends pending interviewees on a random success roll to
 * add a person, and the renew button adds a batch of persons (free the first time, after an ad
 * otherwise). A timestamp of -1 means "no deadline set", and FlashData redraws the bar and
 * counters from the saved asset whenever tweens or effects call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using DynamicTextData = System.ValueTuple<string[], UnityEngine.Font>;

/// <summary>
/// Overrides the HallWindowBase hooks: CaptureWindow wires the buttons, ReleaseWindow unwires them
/// and stops the timers, and InitWindow loads data and restores state.
/// </summary>
public class RecruitmentWindow_new : HallWindowBase
{
    #region 组件
    #region 按钮

    [Header("按钮")]
    /// <summary>
    /// 接受面试的按钮
    /// </summary>
    public Button _btn_FaceTets;
    /// <summary>
    /// 续约按钮
    /// </summary>
    public Button _btn_Renew;
    /// <summary>
    /// 查看商城
    /// </summary>
    public Button _btn_GotoWork;

    #endregion
    #region 物体

    /// <summary>
    /// CheckIsShow always keeps exactly one of these two active: _showObj when IsOpenPurchsing is
    /// true, _hideObj otherwise.
    /// </summary>
    [Header("物体")]
    public GameObject _showObj;
    public GameObject _hideObj;

    #endregion
    #region 数据表现

    /// <summary>
    /// FlashData tweens the fill to recruited/cap over 0.6 s and writes the same pair as
    /// "recruited/cap" into the text.
    /// </summary>
    [Header("数据表现")]
    public Image _dataSlider;
    public Text _dataSliderText;

    /// <summary>
    /// 小人面试的倒计时
    /// </summary>
    public Text _faceTestTime;
    /// <summary>
    /// 作者面试的次数
    /// </summary>
    public Text _faceTestCount;

    /// <summary>
    /// 小人续约倒计时
    /// </summary>
    public Text t_renewTime;
    /// <summary>
    /// 小人续约次数
    /// </summary>
    public Text t_renewCount;

    #endregion
    #region 数据源

    /// <summary>
    /// Assigned in InitWindow from DataManager's save struct; its counts, deadlines and cooling
    /// flags are read and written throughout, so the timers carry over between openings.
    /// </summary>
    [Header("数据源")]
    /// <summary>
    /// 保存的数据
    /// </summary>
    RecuitmentDataAsset_New _recuitmentDataAssetNew;
    /// <summary>
    /// Serialized, but InitWindow replaces it with the save struct's instance, so any value set in
    /// the inspector is not used.
    /// </summary>
    [SerializeField]
    /// <summary>
    /// 市场购买数据
    /// </summary>
    PurchasingDataAsset _purchasingDataAsset;
    [SerializeField]
    /// <summary>
    /// 酒吧war数据
    /// </summary>
    LevelDataAsset _levelDataAsset;
    /// <summary>
    /// 地图配置表
    /// </summary>
    MapCFGDataAsset _mapCfgDataAsset;
    /// <summary>
    /// 酒吧小人配置表
    /// </summary>
    RecruitCFGDataAsset_New _recruitCfgDataAssetNew;

    /// <summary>
    /// Cap on owned persons is (unlockable city count + _addFactor) * _growthFactor; with 3 cities,
    /// _addFactor 1 and _growthFactor 5 the cap is 20.
    /// </summary>
    [Header("比例因子")]
    /// <summary>
    /// 拥有小人上限占比
    /// </summary>
    public int _growthFactor;
    [Header("增加因子")]
    /// <summary>
    /// 增加小人上限占比
    /// </summary>
    public int _addFactor;

    /// <summary>
    /// ToHtmlStringRGB gives six hex digits for the rich-text color tag, so the alpha of this color
    /// has no effect.
    /// </summary>
    [Header("面试人数个数颜色")]
    public Color _faceCountTextColor;

    /// <summary>
    /// Read in ShowFaceTestInfo once a refill deadline has passed: when false, the whole overdue
    /// time is turned into interviewees; when true, only one is added.
    /// </summary>
    [Header("是否是离线时间")]
    public bool _isOnlineTime;

    #endregion
    #region 其他变量

    /// <summary>
    /// 面试CD
    /// </summary>
    [Header("面试冷却时间")]
    private int _faceTestCoolingTime;
    /// <summary>
    /// 接收者 最大数量
    /// </summary>
    [Header("面试最大个数")]
    private int _faceTestMaxCount;
    /// <summary>
    /// 每次待面试人数刷新数目
    /// </summary>
    [Header("每次面试个数")]
    private int _faceTestPerCount;
    /// <summary>
    /// 接收成功的概率
    /// </summary>
    [Header("面试概率")]
    private float _faceTesSuccessRate;

    /// <summary>
    /// 续约一次获得的人数
    /// </summary>
    [Header("续约最大个数")]
    private int _renewMaxNumberCount;
    /// <summary>
    /// 续约的最大次数
    /// </summary>
    [Header("续约最大次数")]
    public int _renewMaxCount;

    /// <summary>
    /// Added straight onto the current timestamp in CheckRenewTime to form the renew deadline.
    /// </summary>
    [Header("续约冷却时间")]
    private int _renewCoolingTime;

    [Header("其他变量")]
    /// <summary>
    /// 面试倒计时的tween类
    /// </summary>
    private Tween _faceTimeTween;

    /// <summary>
    /// Holds the running renew countdown so ReleaseWindow can kill it.
    /// </summary>
    private Tween _renewTimeTween;

    /// <summary>
    /// 中奖率LIST
    /// </summary>
    private List<float> _probilityLits;

    #endregion
    #region 老板想法泡泡
    [Header("老板想法泡泡")]
    public RecruitmentWindow_New_ThinkInfoAni _ThinkInfoAni;

    #endregion
    #region 特效池

    /// <summary>
    /// GetOneEffect flies an effect between two local positions and runs the given callback on
    /// arrival; PoolInit must run first, which OrtherInit does.
    /// </summary>
    [Header("特效池")] public RecruitmentWindow_New_EffectPool _Pool;
    #endregion

    #region 临时父物体
    [Header("临时父物体")]
    public Transform _faceTestTempTrna;
    /// <summary>
    /// Start point for renew effects; _faceTestTempTrna is the start for interview effects, and
    /// both fly to _goldTempTran.
    /// </summary>
    public Transform _renewTempTrna;
    public Transform _goldTempTran;
    #endregion

    #region 面试红点

    /// <summary>
    /// Updated as a side effect of every CheckFaceTestCountIsFull call, which passes its
    /// full/not-full result in.
    /// </summary>
    [Header("面试红点")]
    public RecruitmentWindow_New_RedPointModule _facetestRedPoint;
    #region 获取新环境下的Get方法
    /// <summary>
    /// 路过配置表返回的酒吧最大面试人数
    /// </summary>
    public int GetFaceTestMaxCount => _faceTestMaxCount;

    #endregion
    
    #endregion


    #endregion
    #region 按钮绑定

    /// <summary>
    /// Listeners added here are removed with RemoveAllListeners in ReleaseWindow; capturing twice
    /// without a release would make each click fire twice.
    /// </summary>
    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _btn_FaceTets.onClick?.AddListener(Btn_FaceTest);
        _btn_Renew.onClick?.AddListener(Btn_GoonWork);
        _btn_GotoWork.onClick?.AddListener(Btn_GotoWork);
    }

    /// <summary>
    /// Kill(false) stops the countdowns without running OnComplete, so closing the window adds no
    /// interviewee; the saved deadline stays and InitWindow evaluates it on the next open.
    /// </summary>
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _btn_FaceTets.onClick?.RemoveAllListeners();
        _btn_Renew.onClick?.RemoveAllListeners();
        _btn_GotoWork.onClick?.RemoveAllListeners();
        _faceTimeTween?.Kill(false);
        _renewTimeTween?.Kill(false);
    }

    #endregion

    #region 窗口初始化方法

    /// <summary>
    /// Order matters: the assets must be loaded before SetValue reads config, and SetValue must run
    /// before the checks that use the cooling times. CheckRenewDayInfo runs before FlashData so the
    /// counter shows the refilled daily count.
    /// </summary>
    protected override void InitWindow()
    {
        base.InitWindow();
        _recuitmentDataAssetNew = MonoSingleton<DataManager>.Instance.localSaveStruct.RecuitmentDataAssetNew;
        _purchasingDataAsset = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        _levelDataAsset = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        _mapCfgDataAsset = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _recruitCfgDataAssetNew = MonoSingleton<CFGMananger>.Instance.GetGameCFG<RecruitCFGDataAsset_New>();
        SetValue();
        OrtherInit();
        IsOpenPurchsing();
        CheckFaceTestIsOver();
        CheckRenewIsOver();
        CheckRenewDayInfo();
        CheckIsShow();
        FlashData();
    }

    /// <summary>
    /// 初始化数值
    /// </summary>
    private void SetValue()
    {
        // 读取配置表中的参数
        _faceTestCoolingTime = _recruitCfgDataAssetNew._faceTestCoolingTime;
        _faceTestMaxCount = _recruitCfgDataAssetNew._faceTestMaxCount;
        _faceTestPerCount = _recruitCfgDataAssetNew._faceTestPerCount;
        _faceTesSuccessRate = _recruitCfgDataAssetNew._faceTestSuccessRate;
        _renewMaxNumberCount = _recruitCfgDataAssetNew._renewMaxNumberCount;
        _renewCoolingTime = _recruitCfgDataAssetNew._renewCoolingTime;
        // -1 marks a save that was never initialised; the pending interviewee count then starts at
        // the maximum.
        if (_recuitmentDataAssetNew.ToBeInterviewedPersonCount == -1)
            _recuitmentDataAssetNew.ToBeInterviewedPersonCount = _faceTestMaxCount;
    }

    /// <summary>
    /// 变量初始化
    /// </summary>
    private void OrtherInit()
    {
        _faceTimeTween = null;
        _renewTimeTween = null;
        // Keeps the existing list when the window is opened again and only allocates it the first
        // time.
        _probilityLits = _probilityLits ?? new List<float>();

        // The first string of the pair is shown when purchasing is open and the second when it is
        // not; the font is applied in both cases.
        DynamicTextData _dtd = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30029, 30030);
        _ThinkInfoAni.SetFont(_dtd.Item2);
        if (IsOpenPurchsing())
        {
            string _content = _dtd.Item1[0];
            _ThinkInfoAni.SetContent(_content);
        }
        else
        {
            string _content = _dtd.Item1[1];
            _ThinkInfoAni.SetContent(_content);
        }
        _ThinkInfoAni.Bron();
        _ThinkInfoAni.PlayShow();
        // Must be ready before ChangeFaceTestCount or the renew coroutine request effects.
        _Pool.PoolInit();
    }
    #endregion

    #region 初始化数据检验
    /// <summary>
    /// 检查面试者是否已经满足了，如果需要继续显示CD
    /// </summary>
    private void CheckFaceTestIsOver()
    {
        // 没有面试到满额的情况
        if (!CheckFaceTestCountIsFull())
        {
            // When the pending count is below the maximum, shows the countdown label and starts or
            // resumes the refill timer from the saved deadline. When it is full, the deadline is
            // cleared instead.
            ShowFaceTestCoolingTime();
            ShowFaceTestInfo();
        }
        // 面试到满额的情况
        else
        {
            CloseFaceTestCoolingTime();
        }
    }

    private void CheckRenewIsOver()
    {
        // 处于续约的情况
        if (CheckRenewIsCooling())
        {
            ShowRenewCoolingTime();
            ShowRenewInfo();
        }
        else
        {
            CloseRenewCoolingTime();
        }
    }

    private void CheckRenewDayInfo()
    {
        // When the first renew of the stored day was on an earlier date, clears the day to (-1, 0)
        // so SetRenewCurDayInfo refills it. For example, a first renew at 23:50 checked at 00:10
        // the next day resets the count to _renewMaxCount.
        if (CheckIsNextDay(_recuitmentDataAssetNew.RenewFirstTimeStamp))
            FlashRenewNextDayInfo();
        SetRenewCurDayInfo();
    }

    /// <summary>
    /// 是否已经解锁购买城市
    /// </summary>
    /// <returns></returns>
    public bool IsOpenPurchsing()
    {
        // Open if any city is past Lock, or if any level's collected souvenir count reaches the
        // unlock threshold of the map config at the same index.
        for (int i = 0; i < _purchasingDataAsset.CityPurchasingDatas.Count; i++)
        {
            if (_purchasingDataAsset.CityPurchasingDatas[i].CityState > PurchasingCityState.Lock)
            {
                return true;
            }
        }

        for (int i = 0; i < _levelDataAsset._AllLevelDatas.Count; i++)
        {
            if (_levelDataAsset._AllLevelDatas[i].GetAlreadyGetSouvenirCount() >=
                _mapCfgDataAsset._mapCfgs[i]._unlockThreshold)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 检查显示是否开放
    /// </summary>
    private void CheckIsShow()
    {
        var _val = IsOpenPurchsing();
        _showObj.SetActive(_val);
        _hideObj.SetActive(!_val);
    }
    #endregion
    #region 数值刷新方法

    /// <summary>
    /// 数据统一刷新入口
    /// </summary>
    private void FlashData()
    {
        // The renew button stays disabled for the whole cooldown, so Btn_GoonWork is not normally
        // reached while cooling.
        _btn_Renew.interactable = !CheckRenewIsCooling();
        int _allrecruitedCount = _recuitmentDataAssetNew.GetAlreadyRecruitedCount();
        int _allrecruitmentCount =
            (_levelDataAsset.GetCanRecuitmentCityCount() + _addFactor) * _growthFactor;
        int _faceTestPersonCount = _recuitmentDataAssetNew.ToBeInterviewedPersonCount;
        // The float cast keeps the fraction; 12 recruited of a cap of 20 gives a fill of 0.6.
        float _dataFillAmount = _allrecruitedCount / (float) _allrecruitmentCount;
        int _renewTimeAcc = _recuitmentDataAssetNew.RemainingRenewCount;
        _dataSlider.DOFillAmount(_dataFillAmount, 0.6f);
        _dataSliderText.text = $"{_allrecruitedCount}/{_allrecruitmentCount}";
        DynamicTextData _dynamicTextData = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30031, 30032);
        _faceTestCount.font = t_renewCount.font = _dynamicTextData.Item2;
        // Shows "pending/max" in the configured color after the label text, for example 3/5.
        _faceTestCount.text = $"{_dynamicTextData.Item1[0]} <color=#{ColorUtility.ToHtmlStringRGB(_faceCountTextColor)}>{_faceTestPersonCount}/{_faceTestMaxCount}</color>";
        t_renewCount.text = $"{_dynamicTextData.Item1[1]} <color=#{ColorUtility.ToHtmlStringRGB(_faceCountTextColor)}>{_renewTimeAcc}</color>";
    }

    /// <summary>
    /// 面试时间倒计时的刷新
    /// </summary>
    /// <param name="_time"></param>
    private void FLashFaceTestTimeData(string _time)
    {
        DynamicTextData _dynamicTextData = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30033, 30034);
        _faceTestTime.font = _dynamicTextData.Item2;
        // Puts the remaining time first, then the per-interview count placed between the two
        // configured strings.
        _faceTestTime.text = $"{_time} {_dynamicTextData.Item1[0]}{_faceTestPerCount}{_dynamicTextData.Item1[1]}";
    }

    private void FLashRenewTimeData(string _time)
    {
        // Called on every update of the renew tween, so the label follows the countdown.
        var _dynamicTextData = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30035);
        t_renewTime.font = _dynamicTextData.Item2;
        t_renewTime.text = _dynamicTextData.Item1 + " " + _time;
    }

    /// <summary>
    /// 续约次日信息刷新
    /// </summary>
    private void FlashRenewNextDayInfo()
    {
        // Writes the exact (-1, 0) pair that SetRenewCurDayInfo treats as a day that still needs
        // its allowance.
        _recuitmentDataAssetNew.RenewFirstTimeStamp = -1;
        _recuitmentDataAssetNew.RemainingRenewCount = 0;
    }

    /// <summary>
    /// 当前天续约信息刷新
    /// </summary>
    private void SetRenewCurDayInfo()
    {
        // Refills only when both sentinel values hold. A day whose renews are all used has count 0
        // but a real timestamp, so it gets nothing until CheckIsNextDay sees a new date; the
        // timestamp recorded here marks the current day.
        if (_recuitmentDataAssetNew.RemainingRenewCount == 0 && _recuitmentDataAssetNew.RenewFirstTimeStamp == -1)
        {
            _recuitmentDataAssetNew.RemainingRenewCount = _renewMaxCount;
            _recuitmentDataAssetNew.RenewFirstTimeStamp = HallTimeService.Instance.GetCurTimeStamp();
        }
    }
    #endregion

    #region 按钮响应逻辑

    /// <summary>
    /// Checks run in order: owned-person cap, then an empty interview queue, then the random roll.
    /// Each failed check shows a tip and returns before any data changes.
    /// </summary>
    private void Btn_FaceTest()
    {
        AudioSourceManager.Instance.PlaClickAudioClip();
        // 如果数量已经拥有了，尽量不接受偶然事件，不过还是有漏网之鱼
        if (CheckHaveCountIsFull())
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20011);
            Debug.Log("拥有的人太多了");
            return;
        }

        // 检查面试者是否已经空了，为空的话提示玩家一些消息
        if (CheckFaceTestCountIsNull())
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20012);
            Debug.Log("面试小人太少了");
            return;
        }
        else
        {
            // 面试人数> 0 填入中奖率
            _probilityLits.Clear();
            // Index 0 holds the success rate and index 1 its complement; RadomForProbability
            // returns the chosen index, and only 0 leads to a recruit.
            _probilityLits.Add(_faceTesSuccessRate);
            _probilityLits.Add(1 - _faceTesSuccessRate);
            // 获取本次结果
            int result = ExpandCommon.RadomForProbability(_probilityLits);
            switch (result)
            {
                // 获取成功
                case 0:
                    // 是否已经满额
                    if (ChangeFaceTestCount(-_faceTestPerCount))
                    {
                        MonoSingleton<StatisticsMgr>.Instance.SetEvent("zhaopin_ms");
                        _recuitmentDataAssetNew.AddPersonIntoMainTable();
                    }
                    else
                    {
                        Debug.LogError("面试者不足");
                    }

                    break;
                //获取失败
                case 1:
                    // A failed roll consumes no interviewees.
                    Debug.LogError("添加面试者失败");
                    break;
            }
        }
    }

    /// <summary>
    /// Renewing needs a remaining daily count, room under the cap and no cooldown. The free-first
    /// flag is cleared before the renew runs, so only one free renew is granted; later renews go
    /// through an ad.
    /// </summary>
    private void Btn_GoonWork()
    {
        AudioSourceManager.Instance.PlaClickAudioClip();
        // 是否还有续约次数
        if (!CheckRenewCountIsNotNull())
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20013);
            Debug.Log("续签次数不足");
            return;
        }
        // 检查是否已经满足了
        if (CheckHaveCountIsFull())
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20011);
            Debug.Log("小人太多了");
            return;
        }
        // 后续添加条件判断
        if (CheckRenewCountIsNotNull() && !CheckRenewIsCooling())
        {
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("zhaopin_ygxq");
            if (_recuitmentDataAssetNew.FirstRennewFree)
            {
                _recuitmentDataAssetNew.FirstRennewFree = false;
                EnterRenewMainLogic();
            }
            else
            {
                EnterAD();
            }
        }
    }

    /// <summary>
    ///  按钮响应 前往商城逻辑
    /// </summary>
    private void Btn_GotoWork()
    {
        AudioSourceManager.Instance.PlaClickAudioClip();
        
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("zpdj_qap");
        
        // This window is closed before the purchasing window is opened.
        CloseWindow();
        HallRoomBuilder.instance.GetPurchasingWindow().BtnCLick_OpenWindow();
    }
    #endregion
    #region 检测逻辑方法

    /// <summary>
    /// 待面试人数已经满了
    /// </summary>
    /// <returns></returns>
    private bool CheckFaceTestCountIsFull()
    {
        // Also updates the interview red point on each call, so callers use it for that side
        // effect too.
        var _val = _recuitmentDataAssetNew.ToBeInterviewedPersonCount >= _faceTestMaxCount;
        _facetestRedPoint.InitRedPoint(_val);
        return _val;
    }
    /// <summary>
    /// 已经拥有的小人是否达到增长上限
    /// </summary>
    /// <returns></returns>
    private bool CheckHaveCountIsFull()
    {
        // Same cap formula as FlashData, so the button check and the displayed cap agree.
        return _recuitmentDataAssetNew.GetAlreadyRecruitedCount() >=
               (_levelDataAsset.GetCanRecuitmentCityCount() + _addFactor) * _growthFactor;
    }
    /// <summary>
    /// 待面试人数已经空了
    /// </summary>
    /// <returns></returns>
    private bool CheckFaceTestCountIsNull()
    {
        // Only exactly zero counts as empty; a count below the per-interview cost is rejected
        // later by ChangeFaceTestCount.
        return _recuitmentDataAssetNew.ToBeInterviewedPersonCount == 0;
    }

    private bool CheckRenewCountIsNotNull()
    {
        return _recuitmentDataAssetNew.RemainingRenewCount > 0;
    }

    private bool CheckRenewIsCooling()
    {
        // Saved flag, set true by ShowRenewInfo and false by CloseRenewCoolingTime.
        return _recuitmentDataAssetNew.RenewTimeStampIsCooling;
    }
    #endregion

    #region 面试GUI逻辑

    /// <summary>
    /// 显示CD
    /// </summary>
    private void ShowFaceTestCoolingTime()
    {
        // 自身缩放x和y都变成1
        _faceTestTime.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
    }

    /// <summary>
    /// Clears the saved cooling state and sets the deadline back to -1, so the next
    /// CheckFaceTestTime starts a fresh full cooldown. It only shrinks Y, and
    /// ShowFaceTestCoolingTime scales both axes back to 1.
    /// </summary>
    private void CloseFaceTestCoolingTime()
    {
        _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = false;
        _recuitmentDataAssetNew.FaceTestTimeStamp = -1;
        _faceTestTime.transform.DOScaleY(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
        });
    }

    private void ShowRenewCoolingTime()
    {
        // 自身缩放x和y都变成1
        t_renewTime.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
    }

    /// <summary>
    /// Same reset for the renew timer; a -1 deadline lets CheckRenewTime set a new one at the next
    /// renew.
    /// </summary>
    private void CloseRenewCoolingTime()
    {
        _recuitmentDataAssetNew.RenewTimeStampIsCooling = false;
        _recuitmentDataAssetNew.RenewTimeStamp = -1;
        t_renewTime.transform.DOScaleY(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
        });
    }
    #endregion

    #region 面试循环逻辑

    /// <summary>
    /// 改变面试者个数
    /// </summary>
    /// <param name="_changecount"></param>
    /// <param name="_outoftime">离线时间或者溢出时间</param>
    private bool ChangeFaceTestCount(int _changecount, int _outoftime = 0)
    {
        // A positive change applies only when the queue is not full. It then checks again: if
        // still not full, the countdown continues with _outoftime passed on so the overdue
        // remainder carries over; otherwise the countdown closes.
        if (_changecount > 0)
        {
            int _curcount = _recuitmentDataAssetNew.ToBeInterviewedPersonCount;
            // 检查是否已经满了
            if (!CheckFaceTestCountIsFull())
            {
                _recuitmentDataAssetNew.ToBeInterviewedPersonCount += _changecount;
                // 不满继续显示CD
                if (!CheckFaceTestCountIsFull())
                {
                    ShowFaceTestCoolingTime();
                    ShowFaceTestInfo(_outoftime);
                }
                // 满的话关闭CD
                else
                {
                    CloseFaceTestCoolingTime();
                }
            }
            // 满的话关闭CD
            else
            {
                CloseFaceTestCoolingTime();
            }

            // FlashData reads the saved count rather than the tweened local, so this 0.3 s tween
            // only repeats the refresh.
            DOTween.To(() => _curcount, (xx) => _curcount = xx,
                _recuitmentDataAssetNew.ToBeInterviewedPersonCount, 0.3f).OnUpdate(FlashData);
        }
        else
        {
            // Spending needs enough pending interviewees: 5 pending minus 2 gives 3. The refill
            // countdown restarts from the saved deadline, which stays unchanged if one was already
            // set.
            if (_recuitmentDataAssetNew.ToBeInterviewedPersonCount >= Mathf.Abs(_changecount))
            {
                int _curcount = _recuitmentDataAssetNew.ToBeInterviewedPersonCount;
                _recuitmentDataAssetNew.ToBeInterviewedPersonCount += _changecount;
                // 检查是不满了
                CheckFaceTestCountIsFull();
                // 不满继续计算时间
                _faceTimeTween?.Kill(false);
                ShowFaceTestCoolingTime();
                ShowFaceTestInfo();
                AudioSourceManager.Instance.PlayAudioRecuitmentShow();
                int _nextcount = _recuitmentDataAssetNew.ToBeInterviewedPersonCount;
                var _dynamicTextData = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30036);
                _faceTestCount.font = _dynamicTextData.Item2;
                // Shows the new count right away with its own label text; effect arrival calls
                // FlashData, which rewrites it in the standard format.
                _faceTestCount.text = $"{_dynamicTextData.Item1} <color=#{ColorUtility.ToHtmlStringRGB(_faceCountTextColor)}>{_nextcount}/{_faceTestMaxCount}</color>";
                // The effect flies from the interview anchor to the gold anchor; the sound and the
                // refresh happen when it arrives.
                _Pool.GetOneEffect(_faceTestTempTrna.localPosition,_goldTempTran.localPosition,()=>
                {
                    AudioSourceManager.Instance.PlayAudioFindAchievementItemClick();
                    DOTween.To(() => _curcount, (xx) => _curcount = xx,
                        _curcount + _changecount, 0.3f).OnUpdate(FlashData);
                });
            }
            else
            {
                Debug.LogError($"不足");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 展示面试的信息
    /// </summary>
    /// <param name="_time"></param>
    private void ShowFaceTestInfo(int _outoftime = 0)
    {
        // Killing first keeps a single countdown running even if this is called again while one is
        // active.
        _faceTimeTween?.Kill(false);
        long _pointTimestamp, _curTimestamp;
        // Creates the deadline only when none is saved, as now - _outoftime + cooling time, so a
        // carried remainder shortens the first wait.
        CheckFaceTestTime(out _curTimestamp, out _pointTimestamp, _outoftime);
        // 对比时间戳 如果大于转化分秒
        if (_pointTimestamp > _curTimestamp)
        {
            _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = true;
            TimeSpan offsetTime = HallTimeService.Instance.GetTwoTimestampTime(_curTimestamp,
                _pointTimestamp);
            int _allSeconds = (int) offsetTime.TotalSeconds;
            // Tweens the integer from the remaining seconds to 0 over the same number of seconds
            // with a linear ease, so the value equals the seconds left; 90 s left shows 90
            // counting down.
            _faceTimeTween = DOTween.To(() => _allSeconds, (xx) => _allSeconds = xx, 0, _allSeconds)
                .SetEase(Ease.Linear).OnUpdate(() =>
                {
                    FLashFaceTestTimeData(HallTimeService.Instance.GetTimeForSencend_M(_allSeconds));
                }).OnComplete(() =>
                {
                    // On expiry the deadline is cleared and one interviewee is added; through the
                    // positive path that starts the next cycle unless the queue is now full.
                    _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = false;
                    _recuitmentDataAssetNew.FaceTestTimeStamp = -1;
                    ChangeFaceTestCount(1);
                    CheckFaceTestCountIsFull();
                    MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
                });
        }
        // 小于
        else
        {
            // 属于在线接受
            if (!_isOnlineTime)
            {
                // Converts the overdue time into interviewees. With a cooling time of 60 and 150 s
                // past the deadline, 2 are added with 30 s left over. ChangeFaceTestCount(1, 30)
                // then adds one for the passed deadline itself and sets the next deadline to now +
                // 30.
                TimeSpan offsetTime = HallTimeService.Instance.GetTwoTimestampTime(_pointTimestamp,
                    _curTimestamp);
                int _allSeconds = (int) offsetTime.TotalSeconds;
                int personCount = _allSeconds / _faceTestCoolingTime; // 面试 数量
                int remianSec = _allSeconds % _faceTestCoolingTime; // 还剩下多少时间
                // If the total would reach the maximum, the count is clamped to it and the
                // countdown closes, and any leftover time is dropped.
                if (_recuitmentDataAssetNew.ToBeInterviewedPersonCount + personCount >= _faceTestMaxCount)
                {
                    // 获取当前的数量
                    int _curcount = _recuitmentDataAssetNew.ToBeInterviewedPersonCount;
                    _recuitmentDataAssetNew.ToBeInterviewedPersonCount = _faceTestMaxCount;
                    _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = false;
                    _recuitmentDataAssetNew.FaceTestTimeStamp = -1;
                    CloseFaceTestCoolingTime();
                    DOTween.To(() => _curcount, (xx) => _curcount = xx,
                        _recuitmentDataAssetNew.ToBeInterviewedPersonCount, 0.3f).OnUpdate(FlashData);
                }
                else
                {
                    // 人数不满
                    _recuitmentDataAssetNew.ToBeInterviewedPersonCount += personCount;
                    _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = false;
                    _recuitmentDataAssetNew.FaceTestTimeStamp = -1;
                    ChangeFaceTestCount(1, remianSec);
                    CheckFaceTestCountIsFull();
                    MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
                }
            }
            // 属于线下接受
            else
            {
                // Adds only one interviewee for the passed deadline, however much time has gone
                // by.
                _recuitmentDataAssetNew.FaceTestTimeStampIsCooling = false;
                _recuitmentDataAssetNew.FaceTestTimeStamp = -1;
                ChangeFaceTestCount(1);
                CheckFaceTestCountIsFull();
                MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
            }
        }
    }
    #endregion
    #region 面试<TIME>业务封装方法

    /// <summary>
    /// 检查面试requitment cd <结果时间戳>
    /// </summary>
    /// <param name="_curtimestamp"></param>
    /// <param name="_pointtimestamp"></param>
    public int CheckFaceTestTime(out long _curtimestamp, out long _pointtimestamp, int _office = 0)
    {
        // An existing deadline is kept, so reopening the window resumes the same countdown instead
        // of restarting it.
        var _CDTime = _faceTestCoolingTime;
        _curtimestamp = HallTimeService.Instance.GetCurTimeStamp();
        if (_recuitmentDataAssetNew.FaceTestTimeStamp == -1)
            _recuitmentDataAssetNew.FaceTestTimeStamp = _curtimestamp - _office + _CDTime;
        _pointtimestamp =  _recuitmentDataAssetNew.FaceTestTimeStamp;
        return _CDTime;
    }

    #endregion
    #region 续约<TIME>业务封装方法
    /// <summary>
    /// Same pattern as the refill timer: a future deadline starts a countdown, and a passed one
    /// closes the cooldown at once. FlashData then enables the button again because the cooling
    /// flag is false.
    /// </summary>
    private void ShowRenewInfo()
    {
        long _pointTimestamp, _curTimestamp;
        CheckRenewTime(out _curTimestamp, out _pointTimestamp);
        // 对比时间戳 如果大于转化分秒
        if (_pointTimestamp > _curTimestamp)
        {
            // Set before the tween starts so the FlashData in EnterRenewMainLogic disables the
            // button right away.
            _recuitmentDataAssetNew.RenewTimeStampIsCooling = true;
            TimeSpan offsetTime =
                HallTimeService.Instance.GetTwoTimestampTime(_curTimestamp, _pointTimestamp);
            int _allSeconds = (int) offsetTime.TotalSeconds;
            _renewTimeTween = DOTween.To(() => _allSeconds, (xx) => _allSeconds = xx, 0, _allSeconds)
                .SetEase(Ease.Linear).OnUpdate(() =>
                {
                    FLashRenewTimeData(HallTimeService.Instance.GetTimeForSencend_M(_allSeconds));
                }).OnComplete(() =>
                {
                    CloseRenewCoolingTime();
                    FlashData();
                });
        }
        else
        {
            CloseRenewCoolingTime();
            FlashData();
        }
    }
    /// <summary>
    /// 检查续约requitment cd <结果时间戳>
    /// </summary>
    /// <param name="_curtimestamp"></param>
    /// <param name="_pointtimestamp"></param>
    public int CheckRenewTime(out long _curtimestamp, out long _pointtimestamp)
    {
        var _CDTime = _renewCoolingTime;
        _curtimestamp = HallTimeService.Instance.GetCurTimeStamp();
        // Unlike the interview deadline this has no offset; it is always a full cooldown from now.
        if (_recuitmentDataAssetNew.RenewTimeStamp == -1)
            _recuitmentDataAssetNew.RenewTimeStamp = _curtimestamp + _CDTime;
        _pointtimestamp = _recuitmentDataAssetNew.RenewTimeStamp;
        return _CDTime;
    }

    private bool CheckIsNextDay(long _timeStamp)
    {
        // Returns false when no first renew has been recorded; SetRenewCurDayInfo then starts the
        // day itself.
        if (_recuitmentDataAssetNew.RenewFirstTimeStamp == -1)
        {
            Debug.Log("没有第一次的信息");
            return false;
        }

        DateTime _lastdatetime = HallTimeService.Instance.ConvertLong2Datetime(_timeStamp);
        _lastdatetime = _lastdatetime.Date;
        // 不含时分秒的时间是否相等,不等就算
        if (!_lastdatetime.Equals(DateTime.Now.Date))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 续约逻辑入口
    /// </summary>
    private void EnterRenewMainLogic()
    {
        // Starting the cooldown first creates the deadline, since CloseRenewCoolingTime left it at
        // -1. Persons are then added to the saved table and FlashData runs before the coroutine,
        // so the data is complete before any effect plays.
        ShowRenewCoolingTime();
        ShowRenewInfo();
        _recuitmentDataAssetNew.RemainingRenewCount -= 1;
        for (int i = 0; i < _renewMaxNumberCount; i++)
        {
            _recuitmentDataAssetNew.AddPersonIntoMainTable();
        }

        FlashData();
        StartCoroutine(EnterRenewMainLogic_IE());
    }
    /// <summary>
    /// 一层一层的蹦出来
    /// </summary>
    /// <returns></returns>
    private IEnumerator EnterRenewMainLogic_IE()
    {
        // Plays one effect per added person, spaced by the end of a frame plus 0.08 s; each
        // arrival triggers a refresh.
        for (int i = 0; i < _renewMaxNumberCount; i++)
        {
            AudioSourceManager.Instance.PlayAudioRecuitmentShow();
            _Pool.GetOneEffect(_renewTempTrna.localPosition, _goldTempTran.localPosition, () =>
            {
                AudioSourceManager.Instance.PlayAudioFindAchievementItemClick();
                FlashData();
            });
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.08f);
        }
    }

    private void EnterAD()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewADCompleted,0,2);
    }

    private void OnViewADCompleted(bool _f)
    {
        // The renew happens only when the ad callback reports true; otherwise nothing is spent and
        // the count is unchanged.
        if (_f)
        {
            EnterRenewMainLogic();
        }
    }

    #endregion
}
