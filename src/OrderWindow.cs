/*
 * Runs the order list of a hall window. It loads saved order ids and head ids, wraps each one in
 * OrderWindowItemData and feeds them to a reusable scroll view. The save lists OrdersIDs,
 * OrdersHeadIDs and OrdersStates are kept at the same indexes as _ordersInProgress by the removal
 * and insertion paths. Completed orders are found against warehouse stock, paid out and removed.
 * GenerateOrders then refills the list up to _balanceCount with weighted random picks from the
 * current, next and previous level. InitWindow must run first because it fetches every asset and
 * creates the scratch lists; other paths can replace all orders after an ad or raise the order
 * limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Overrides InitWindow, CaptureWindow and ReleaseWindow of HallWindowBase. The fields below only
/// hold usable data after InitWindow has run.
/// </summary>
public class OrderWindow : HallWindowBase
{
    #region 字段

    [Header("数量控制")]
    public int _maxOrderCount = 50;//订单最大上限
    /// <summary>
    /// Target list length that GenerateOrders refills to. It is set and raised together with
    /// _maxOrderCount.
    /// </summary>
    public int _balanceCount = 5;
    #region 滑动列表
    [Header("滑动列表")]
    [HideInInspector]
    public List<OrderWindowItem> _orderWindowItems;
    #endregion
    #region 新增列表
    [Header("新增列表")]
    public List<int> _newAddItemIDs;
    #endregion

    #region 临时列表
    /// <summary>
    /// Scroll-view data built by InitWindow and by the full-refresh paths.
    /// </summary>
    private List<IScrollViewItemDataBase> _tempDataList;
    /// <summary>
    /// Reused scratch list. It holds moved ids in SortOrder, a single index for BulkRemoveItem, or
    /// the old ids to exclude during a full refresh.
    /// </summary>
    private List<int> _tempIntList;
    /// <summary>
    /// Snapshot of current order ids plus every id built in the running batch. GetOrderCountForID
    /// counts in it to cap duplicates.
    /// </summary>
    private List<int> _buildTempList;
    #endregion

    #region 滑动View
    [Space(20)]
    [Header("滑动View")]
    public ScrollViewResue _scrollViewResue;
    public GameObject _orderItemObj;
    #endregion
    #region 订单操作按钮

    [Header("订单操作按钮")]
    public Button _btnGetAllOrders;
    public Button _btnAddOrders;
    #endregion
    #region
    /// <summary>
    /// _itemIndex values of the orders that Btn_GetAllOrders found fillable.
    /// DeleteAllCompletedOrders uses each one as a list position and walks them from last to first.
    /// </summary>
    private List<int> _collectedCompletedOrders;
    /// <summary>
    /// View-side order data, kept at the same positions as OrdersIDs and OrdersHeadIDs.
    /// </summary>
    public List<OrderWindowItemData> _ordersInProgress;
    #endregion

    #region 特产图片
    [Header("特产图片")]
    public Sprite[] _Sprites;
    #endregion
    #region 订单数据

    [Header("订单数据")]
    private OrderDataAsset _orderDataAsset;
    /// <summary>
    /// Save data is fetched in InitWindow only while still null, so an existing reference is kept
    /// across re-inits.
    /// </summary>
    private WareHourseDataAsset _wareHourseData;
    private HallDataAsset _hallData;
    public OrderDataAsset OrderDataAsset => _orderDataAsset;

    [HideInInspector]
    public MapCFGDataAsset _mapCfg;
    /// <summary>
    /// Refresh weights per level. Index 0 feeds the next-level weight, 1 the current level and 2
    /// the previous level, as used in GetOneOrderID.
    /// </summary>
    private OrderFlashProbabilityCFGDataAsset _flashProbability;
    private OrderCFGDataAsset _orderCfg;

    [HideInInspector]
    public SpecialtyCFGDataAsset _specialtyCfg;
    #endregion

    public GameObject _CanvasGroup;

    /// <summary>
    /// Fee total from the last Btn_GetAllOrders. DeleteAllCompletedOrders pays it times its
    /// multiplier.
    /// </summary>
    private int _allOrderCost;//完成全部订单获得的金币
    /// <summary>
    /// Highest number of copies one order id may have in _buildTempList. GetOneOrderID keeps
    /// redrawing until a pick stays below it.
    /// </summary>
    public int _singleMaxCount;
   
    #endregion
    #region 完成进度
    /// <summary>
    /// Number of fillable orders found by the last Btn_GetAllOrders. It is handed to the gold
    /// window.
    /// </summary>
    public int completeOrdercount { get; private set; }
    [Header("完成进度")]
    public Text _sliderInfo;
    public Image _fakeSlider;
    #endregion
    #region 金币显示
    [Header("金币显示")]
    public Text _goldValue;
    #endregion
    #region 金币特效
    [Header("金币特效")]
    public OrderGoldEffectPool _GoldEffectPool;
    #endregion
    #region 外部引用
    [Header("外部引用")]
    public OrderGetGoldWindow _GetGoldWindow;
    #endregion
    #region 按钮红点
    [Header("按钮红点")]
    public GameObject _redpoint;
    #endregion
    public int _pariseProbability;

    #region 好评系统
    [Header("好评系统")]
    public OrderGoodFingerService _GoodFingerService;
    #endregion
    #region 仓库显示
    [Header("仓库显示")]
    public OrderWareHourseShow _WareHourseShow;
    #endregion
    /// <summary>
    /// Asks the good-finger service for a full order count and grows the list by the shortfall. For
    /// example, 5 saved ids and a returned 7 add 2 orders.
    /// </summary>
    private void CheckOrderCount()
    {
        int orders = _GoodFingerService.GetGoodFingerFullOrderCount();
        Debug.Log(orders);
        if (_orderDataAsset.OrdersIDs.Count < orders)
        {
            AddOrderCountOutSide(orders - _orderDataAsset.OrdersIDs.Count);
        }
    }
    /// <summary>
    /// Arming flag for growing the list. AddOrderCount and AddOrderCountOut act only while it is
    /// true, and both clear it.
    /// </summary>
    bool _isCanAddOrder;
    int _addCount;
    /// <summary>
    /// Arms the next AddOrderCount or AddOrderCountOut with the given count.
    /// </summary>
    public void SatrtAddOrder(int _count)
    {
        _isCanAddOrder = true;
        _addCount = _count;
    }
    /// <summary>
    /// 获取HallRoomBuilder脚本中的值
    /// </summary>
    /// <returns></returns>
    public HallDataAsset GetHallData() => _hallData;
    #region 滑动表现

    #region 滑动表现带动画
    /// <summary>
    /// Reward labels for the single and doubled payout, built in BtnOneCLick.
    /// </summary>
    private string _normal, _double;

    System.Action _action1;

    System.Action _action2;
  
    OrderGetGoldWindowItem orderGetGoldItem;
    #endregion
    #region BULID
    /// <summary>
    /// Weight lists reused by GetOneOrderID. They are cleared and refilled on each call.
    /// </summary>
    List<float> _pronility;

    List<float> _pronility_curCityChoose;

    /// <summary>
    /// Must follow StartBuildList, which is what creates the list.
    /// </summary>
    private void ResetBuildList()
    {
        _buildTempList.Clear();
    }
    /// <summary>
    /// Creates the list on first use and seeds it with the current ids, so the duplicate cap sees
    /// orders already on screen.
    /// </summary>
    private void StartBuildList()
    {
        _buildTempList = _buildTempList ?? new List<int>();
        _buildTempList.Clear();
        _buildTempList.AddRange(_orderDataAsset.OrdersIDs);
    }
    #endregion

    #endregion

    #region 滑动订单和按钮红点


    /// <summary>
    /// 设置金钱的展示数据
    /// </summary>
    public void SetGoldValue()
    {
        // Copies the displayed text of the player's gold, not a numeric value.
        _goldValue.text = MonoSingleton<HallRoomService>.Instance._PlayerInfoService._goldCount.text;
    }
    /// <summary>
    /// 表现刷新进度
    /// </summary>
    private void FlashSlider()
    {
        // Counts completed orders, writes "done/total" and tweens the fill over 0.35 seconds. For
        // example, 2 of 5 gives "2/5" and a fill of 0.4.
        int alreadyFinish = 0;
        for (int i = 0; i < _ordersInProgress.Count; i++)
        {
            if (_ordersInProgress[i].IsCompleted == true)
            {
                alreadyFinish++;
            }
        }
        _sliderInfo.text = alreadyFinish + "/" + _ordersInProgress.Count;
        float _endValue = (float)alreadyFinish / (float)_ordersInProgress.Count;
        DOTween.To(() => _fakeSlider.fillAmount, xx => _fakeSlider.fillAmount = xx, _endValue, .35f);
      
        return;
    }
    #endregion
    #region 窗体回调实现
    protected override void InitWindow()
    {
        // The data assets must be loaded before SetCount and the item loop below, which both read
        // _orderDataAsset.
        base.InitWindow();
        _isCanAddOrder = false;
        //判断是否有新的订单
        _newAddItemIDs.Clear();
        _CanvasGroup.SetActive(false);
        _Sprites = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        _orderDataAsset = _orderDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        _wareHourseData = _wareHourseData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        _hallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _mapCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _flashProbability = _flashProbability ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderFlashProbabilityCFGDataAsset>();
        _orderCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<OrderCFGDataAsset>();
        _specialtyCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();
        _GoodFingerService.Init(this);

        #region


        // On each open: completed orders move to the front, the view scrolls to the top, then
        // gold, progress, red point and warehouse are refreshed. CheckOrderCount runs last because
        // it may add orders.
        OnWindowOpen+=  () =>
        {//再生成时需要注意数据的清空问题
            SortOrder();
            _scrollViewResue.scrollRect.normalizedPosition = new Vector2(1, 1);//文档滑动区域顶格
            SetGoldValue();
            FlashSlider();
            FlashBtnRedPoint();//展示相应动画和状态,后续封装进数据中去监听
            _WareHourseShow.FlashInfo();
            CheckOrderCount();
        };

        // Capacity values come from the saved order count, so this must follow the assignment of
        // _orderDataAsset.
        SetCount();

        //数据存储
        _tempDataList = _tempDataList ?? new List<IScrollViewItemDataBase>();
        _tempDataList.Clear();

        _ordersInProgress = _ordersInProgress ?? new List<OrderWindowItemData>();
        _ordersInProgress.Clear();

        _tempIntList = _tempIntList ?? new List<int>();
        _tempIntList.Clear();
        // Saved states are discarded and rebuilt from each item's IsCompleted.
        _orderDataAsset.OrdersStates.Clear();
        OrderWindowItemData itemdata = null;
        for (int i = 0; i < _orderDataAsset.OrdersIDs.Count; i++)
        {
            // Reads the head id at the same index, so OrdersHeadIDs must be at least as long as
            // OrdersIDs.
            itemdata = new OrderWindowItemData(_orderDataAsset.OrdersIDs[i], 0, _orderDataAsset.OrdersHeadIDs[i]);
            OrderItemState state = itemdata.IsCompleted ? OrderItemState.Complete : OrderItemState.UnComplete;
            _orderDataAsset.OrdersStates.Add(state);
            _tempDataList.Add(itemdata);
        }
        for (int i = 0; i < _tempDataList.Count; i++)
        {
            _ordersInProgress.Add(_tempDataList[i] as OrderWindowItemData);
        }
        _scrollViewResue.BuildContent(_orderItemObj, _tempDataList);

        // Clears the "new" marker on every row after building.
        for (int i = 0; i < _orderWindowItems.Count; i++)
        {
            _orderWindowItems[i].CloseIsNew();
        }
        #endregion
    }
    /// <summary>
    /// 特殊逻辑的排列：完成的放前面，未完成的放后面
    /// </summary>
    public void SortOrder(System.Action _action=null)
    {
        List<OrderWindowItemData> tempdata = new List<OrderWindowItemData>();
        List<int> tempHeadId = new List<int>();
        OrderWindowItemData tempItemData = null;
        _tempIntList.Clear();
        for (int i = _ordersInProgress.Count - 1; i >= 0; i--)
        {
            tempItemData = _ordersInProgress[i];
            int isd1 = _orderDataAsset.OrdersIDs[i];
            int isd2 = _orderDataAsset.OrdersHeadIDs[i];
            if (tempItemData.IsCompleted)
            {
                tempdata.Insert(0, tempItemData);
                _tempIntList.Insert(0, isd1);
                tempHeadId.Insert(0, isd2);
                _orderDataAsset.OrdersIDs.RemoveAt(i);
                _orderDataAsset.OrdersHeadIDs.RemoveAt(i);
                _ordersInProgress.RemoveAt(i);
            }
        }

        _orderDataAsset.OrdersIDs.InsertRange(0, _tempIntList);
        _ordersInProgress.InsertRange(0, tempdata);
        _orderDataAsset.OrdersHeadIDs.InsertRange(0, tempHeadId);

        // The scroll view reorders its rows and then hides the overlay and runs _action.
        _scrollViewResue.SortOrders(0, () =>
        {
            _CanvasGroup.SetActive(false);
            _action?.Invoke();
        });
        // _action also runs right away and the overlay is hidden, without waiting for the scroll
        // view callback.
        _action?.Invoke();
        _CanvasGroup.SetActive(false);
    }

    /// <summary>
    /// 动态更新红点
    /// </summary>
    public void FlashBtnRedPoint()
    {
        _redpoint.SetActive(ChangenRedPoint());
    }
    /// <summary>
    /// 检测订单是否存在提交的
    /// </summary>
    /// <returns></returns>
    private bool ChangenRedPoint()
    {
        for (int i = 0; i < _ordersInProgress.Count; i++)
        {
            if (_ordersInProgress[i].IsCompleted)
            {
                return true;
            }
        }

        return false;
    }


    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        // Listeners are added here and removed in ReleaseWindow.
        _scrollViewResue.AddActionForOnValueChanged();
        _btnAddOrders.onClick?.AddListener(Btn_AddOrders);
        _btnGetAllOrders.onClick?.AddListener(BtnOneCLick); 
    }
    /// <summary>
    /// Computes the fillable total. If it is zero, tip 20003 is shown; otherwise the gold window
    /// opens with two choices. For example, a result of 120 gives "+120" and "+240", followed by
    /// text 30019. The choices pay with multiplier 1 or 2.
    /// </summary>
    private void BtnOneCLick()
    {
        int result = Btn_GetAllOrders();
        if (result == 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20003);
            return;
        }

        var tempValue = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30019);
        _GetGoldWindow.SetFont(tempValue.Item2);
        _normal = $"+{result}" + tempValue.Item1;
        _double = $"+{result * 2}" + tempValue.Item1;
        _action1 = () =>
        {
            DeleteAllCompletedOrders(1);
        };
        _action2 = () =>
        {
            DeleteAllCompletedOrders(2);
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("dingdan_sbjf");
        };
        orderGetGoldItem = new OrderGetGoldWindowItem(_normal, _double, _action1, _action2);
        _GetGoldWindow.Init(orderGetGoldItem, _orderDataAsset, completeOrdercount);
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _scrollViewResue.RemoveActionForOnValueChanged();
        _btnAddOrders.onClick?.RemoveAllListeners();
        _btnGetAllOrders.onClick?.RemoveAllListeners();//这两个只会添加一次

    }
    #endregion
    #region 订单表现
    #region 单分数订单 IN
    /// <summary>
    /// Removes one order at the given position from all four lists and upgrades the good-finger
    /// service by one. It then animates the row away and refills through GenerateOrders once the
    /// animation ends.
    /// </summary>
    public void DeleteFingerOneOrder(int _delitembaseid, int _delitemdataindex)
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("dingdan_djjf");
        _CanvasGroup.SetActive(true);
        _orderDataAsset.OrdersHeadIDs.RemoveAt(_delitemdataindex);
        _orderDataAsset.OrdersIDs.RemoveAt(_delitemdataindex);
        _orderDataAsset.OrdersStates.RemoveAt(_delitemdataindex);
        _ordersInProgress.RemoveAt(_delitemdataindex);
        _tempIntList.Clear();
        _tempIntList.Add(_delitemdataindex);
        _GoodFingerService.TriggerUpgrad(1);
        _scrollViewResue.BulkRemoveItem(_tempIntList, () => {
            GenerateOrders();
        });
    }

    #endregion
    #region 表现与数据分离
    /// <summary>
    /// 订单个数平衡 该函数暂废弃，没用，一旦完成订单后立即生成新的订单，运行层代码并没有对订单个数产生变动，而是进行了赋值
    /// </summary>
    private void OrderSameCountBalance()
    {


    }

    /// <summary>
    /// Linear count of how many times the id appears in _buildTempList.
    /// </summary>
    private int GetOrderCountForID(int _orderID)
    {
        int count = 0;
        for (int i = 0; i < _buildTempList.Count; i++)
        {
            if (_buildTempList[i] == _orderID)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 生成新订单id
    /// </summary>
    /// <returns></returns>
    public OrderWindowItemData BuilDOneOrder(List<int> _nowIDs, List<int> _removeids = null)
    {
        int result = GetOneOrderID(out int _, _nowIDs, _removeids);

        int level = _hallData.GetCurOrderLevelID();
        if (result != -1)
        {
            _buildTempList.Add(result);
            return new OrderWindowItemData(result, level, GetHeadId());
        }
        return null;
    }

    /// <summary>
    /// 获取头像ID
    /// </summary>
    /// <returns></returns>
    private int GetHeadId()
    {
        // The int overload of Random.Range excludes the maximum, so the result is a valid index
        // into the head sprite array.
        return UnityEngine.Random.Range(0, MonoSingleton<HallRoomSprite>.Instance._OrderHeadSprites.Length);
    }

    /// <summary>
    /// 概率级别计算过程
    /// </summary>
    /// <param name="_lever"></param>
    /// <returns></returns>
    private bool GetNextLevleOrderCountIsFull(int _level, float _probility, List<int> _nowIDs)
    {
        int count = 0;
        for (int i = 0; i < _nowIDs.Count; i++)
        {
            if (_orderCfg._allOrderCfgs[_nowIDs[i]]._orderLevel == _level)
            {
                count++;
            }
        }
        return count >= Mathf.CeilToInt(_probility * _maxOrderCount);
    }
    /// <summary>
    /// 当前城市的刷新订单概率和单独订单的刷新概率
    /// </summary>
    /// <param name="_levle"></param>
    /// <param name="_type"></param>
    /// <param name="_probility"></param>
    /// <param name="_nowIDs"></param>
    /// <returns></returns>
    private bool GetLevelOrderTypeCountIsFull(int _levle, int _type, float _probility, List<int> _nowIDs)
    {
        int count = 0;
        for (int i = 0; i < _nowIDs.Count; i++)
        {
            if (_orderCfg._allOrderCfgs[_nowIDs[i]]._orderLevel == _levle && _orderCfg._allOrderCfgs[_nowIDs[i]]._orderType == _type)
            {
                count++;
            }
        }
        return count >= Mathf.CeilToInt(_probility * _maxOrderCount);
    }
    /// <summary>
    /// 生成一个订单
    /// </summary>
    /// <returns></returns>
    private int GetOneOrderID(out int _level, List<int> _nowIDs, List<int> _removeIDs = null)
    {
        _pronility = _pronility ?? new List<float>();
        _pronility.Clear();

        _pronility_curCityChoose = _pronility_curCityChoose ?? new List<float>();
        _pronility_curCityChoose.Clear();
        _level = -1;

        int curlevel = _hallData.GetCurOrderLevelID(); //当前解锁的等级
        //随机现在等级和上一级的
        //当前随机到上一级但没有单独订单时加到当前等级
        _pronility.AddRange(_flashProbability._flashProbability[curlevel]._cityProbability);
        _pronility_curCityChoose.AddRange(_flashProbability._flashProbability[curlevel]._mixAndSingleProbability);
        // At the last map config there is no next level, so its weight folds into the current
        // level.
        if (curlevel >= _mapCfg._mapCfgs.Count - 1) //当处于后期城市必须等于该城市
        {
            _pronility[1] += _pronility[0];
            _pronility[0] = 0;
        }
        else if (GetNextLevleOrderCountIsFull(curlevel + 1, _pronility[0], _nowIDs))//订单存在60%大混合订单的情况下，将该前期订单抵为城市混合订单
        {
            _pronility[1] += _pronility[0];
            _pronility[0] = 0;
        }

        // The previous level exists only above level 0.
        if (curlevel > 0 && GetNextLevleOrderCountIsFull(curlevel - 1, _pronility[2], _nowIDs))
        {
            _pronility[1] += _pronility[2];
            _pronility[2] = 0;
        }

        // The returned index is compared with E_OrderType values in the switch below.
        int orderlevel = _pronility.RadomForProbability();

        Debug.Log("随机数---------->" + orderlevel);
        int orderId = -1;
        //订单选择这个阈值的概率是否满了
        while (true)
        {
            switch (orderlevel)
            {
                case (int)E_OrderType.LevelUp:
                    if (curlevel < _mapCfg._mapCfgs.Count - 1)
                    {
                        RandomID(curlevel + 1, out int id, _removeIDs, 0);
                        orderId = id;
                    }
                    break;
                case (int)E_OrderType.Normal:
                    // When the current level's type-1 quota is full, that weight moves to type 0.
                    // The change stays in the field for later passes.
                    if (GetLevelOrderTypeCountIsFull(curlevel, 1, _pronility_curCityChoose[1], _nowIDs))
                    {
                        _pronility_curCityChoose[0] += _pronility_curCityChoose[1];
                        _pronility_curCityChoose[1] = 0;
                    }
                    var orderchoosetypetemp = _pronility_curCityChoose.RadomForProbability();
                    RandomID(curlevel, out int id2, _removeIDs, orderchoosetypetemp);
                    orderId = id2;
                    break;
                case (int)E_OrderType.DownType:
                    if (curlevel >= 1)
                    {
                        RandomID(curlevel - 1, out int id4, _removeIDs, 1);
                        orderId = id4;
                    }

                    break;
                case (int)E_OrderType.UpType:
                    break;
                case (int)E_OrderType.Box:
                    break;
                case (int)E_OrderType.MysteryBrand:
                    break;
                default: break;
            }
            // An orderId still at -1 counts as 0 unless -1 is in _buildTempList, so the loop then
            // ends and -1 is returned.
            if (GetOrderCountForID(orderId) < _singleMaxCount)
            {
                break;
            }
        }

        _level = orderlevel;
        return orderId;
    }
    private void RandomIDDetail()
    {

    }
    /// <summary>
    /// 随机一个订单id
    /// </summary>
    /// <param name="_level"></param>
    /// <param name="_removeIDs"></param>
    /// <param name="_ordertype"></param>
    private void RandomID(int _level, out int _orderId, List<int> _removeIDs = null, int _ordertype = 1)
    {
        int index = -1;
        int orderid = -1;
        if (_removeIDs != null)
        {
            do
            {
                switch (_ordertype)
                {
                    case 0:
                        index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._singleOrders.Count);
                        orderid = _orderCfg._allLevelOrder[_level]._singleOrders[index]._orderID;
                        break;
                    case 1:
                        if (_orderCfg._allLevelOrder[_level]._mixOrders.Count > 0)
                        {
                            index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._mixOrders.Count);
                            orderid = _orderCfg._allLevelOrder[_level]._mixOrders[index]._orderID;
                        }
                        else
                        {
                            index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._singleOrders.Count);
                            orderid = _orderCfg._allLevelOrder[_level]._singleOrders[index]._orderID;
                        }
                        break;
                }
            } while (_removeIDs.Contains(orderid));
        }
        else
        {
            switch (_ordertype)
            {
                case 0:
                    index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._singleOrders.Count);
                    orderid = _orderCfg._allLevelOrder[_level]._singleOrders[index]._orderID;
                    break;
                case 1:
                    if (_orderCfg._allLevelOrder[_level]._mixOrders.Count > 0)
                    {
                        index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._mixOrders.Count);
                        orderid = _orderCfg._allLevelOrder[_level]._mixOrders[index]._orderID;
                    }
                    else
                    {
                        index = UnityEngine.Random.Range(0, _orderCfg._allLevelOrder[_level]._singleOrders.Count);
                        orderid = _orderCfg._allLevelOrder[_level]._singleOrders[index]._orderID;
                    }
                    break;
            }
        }

        _orderId = orderid;
    }
    #endregion

    #region  DeleteOrder ADDOder
    /// <summary>
    /// 生成订单
    /// </summary>
    public void GenerateOrders(bool _isdic = false)
    {
        if (_ordersInProgress.Count < _balanceCount)
        {
            int count = _balanceCount - _ordersInProgress.Count;
            List<IScrollViewItemDataBase> addorders = new List<IScrollViewItemDataBase>();
            StartBuildList();
            for (int i = 0; i < count; i++)
            {
                addorders.Add(BuilDOneOrder(_buildTempList, null));
            }
            ResetBuildList();
            StartCoroutine(ContinuouslyIncreaseOrders(addorders,_isdic));
            Font font = null;
            (string[], Font) tempFont = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20035, 20036);
            // Replaces the default text in orderInfo with the configured text.
            orderInfo = tempFont.Item1;
            font = tempFont.Item2;
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(orderInfo[0] + count + orderInfo[1], font);
        }
        else
        {
            _CanvasGroup.SetActive(false);
            FlashSlider();
            FlashBtnRedPoint();//展示相应动画和状态,后续封装进数据中去监听
            _WareHourseShow.FlashInfo();
            AddOrderCount(_addCount);
        }
    }
    private void TriggerPraise(int _count)
    {
    }
    /// <summary>
    /// 订单移除(优化)
    /// </summary>
    public void DeleteAllCompletedOrders(int _beishu=1)
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("dingdan_yjjf");
        _CanvasGroup.SetActive(true);
        _GoodFingerService.TriggerUpgrad(_collectedCompletedOrders.Count);

        for (int i = _collectedCompletedOrders.Count - 1; i >= 0; i--)
        {
            int index = _collectedCompletedOrders[i];
            _wareHourseData.DeductItems(_ordersInProgress[index]._needItems, _ordersInProgress[index]._needItemsCount);
            _orderDataAsset.OrdersIDs.RemoveAt(index);
            _orderDataAsset.OrdersHeadIDs.RemoveAt(index);
            _orderDataAsset.OrdersStates.RemoveAt(index);
            _ordersInProgress.RemoveAt(index);
        }
        Singleton<AudioSourceManager>.Instance.PlayAduioDelete();
        // Plays one gold effect per collected order, from content child i to the gold text, before
        // the rows are removed.
        PlayAllCompleteOrderGoldEffect();
        _scrollViewResue.BulkRemoveItem(_collectedCompletedOrders, () =>
        {
            GenerateOrders();
        });
        
        MonoSingleton<HallRoomService>.Instance.ChangeGold(_allOrderCost * _beishu, SetGoldValue, true);
        HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
    }
    /// <summary>
    /// 订单增加
    /// </summary>
    private void InsertFingerOneOrder(int _insertIndex, IScrollViewItemDataBase _item)
    {
        // Adds the new position and shifts the earlier entries by one, as it does for front
        // inserts.
        _newAddItemIDs.Add(_insertIndex);
        for (int i = 0; i < _newAddItemIDs.Count - 1; i++)
        {
            _newAddItemIDs[i]++;
        }
        _scrollViewResue.InsertItem(_insertIndex, _item);
        _ordersInProgress.Insert(_insertIndex, _item as OrderWindowItemData);
    }
    /// <summary>
    /// 去除弹窗，制造完成订单移除表现与新订单生成表现
    /// </summary>
    /// <returns></returns>
    IEnumerator ContinuouslyIncreaseOrders(List<IScrollViewItemDataBase> _addorders,bool _isdic=false)
    {
        _CanvasGroup.SetActive(true);
        OrderWindowItemData curser = null;
        for (int i = 0; i < _addorders.Count; i++)
        {
            _orderDataAsset.OrdersIDs.Insert(0, _addorders[i].GetItemID());
            curser = _addorders[i] as OrderWindowItemData;
            _orderDataAsset.OrdersHeadIDs.Insert(0, curser._headId);
            _orderDataAsset.OrdersStates.Insert(0, curser.IsCompleted ? OrderItemState.Complete : OrderItemState.UnComplete);
        }
        _scrollViewResue.ControlScrollToTop(() =>
        {
            for (int i = 0; i < _addorders.Count; i++)
            {
                _newAddItemIDs.Add(0);
                for (int j = 0; j < _newAddItemIDs.Count - 1; j++)
                {
                    _newAddItemIDs[j]++;
                }
                _ordersInProgress.Insert(0, _addorders[i] as OrderWindowItemData);
            }
            FlashSlider();
            FlashBtnRedPoint();//展示相应动画和状态,后续封装进数据中去监听
            _WareHourseShow.FlashInfo();
            
            if (!_isdic)
            {
                _scrollViewResue.BulkInsertItem(0, _addorders, () =>
                {
                    // Sorting and a possible limit increase wait until the inserted rows exist.
                    SortOrder();
                    AddOrderCount(_addCount);
                });
            }
            else
            {
                _scrollViewResue.BulkInsertItemForDirect(0, _addorders, () =>
                {
                    SortOrder();
                    AddOrderCount(_addCount);
                });
            }
        });
        yield return null;
    }

    /// <summary>
    /// Works against a new WareHourseDataAsset built from the warehouse and deducts as it goes, so
    /// later orders see reduced stock. For example, 4 wood and orders needing 3 and then 2 collect
    /// only the first. Returns the fee total.
    /// </summary>
    private int Btn_GetAllOrders()
    {
        _collectedCompletedOrders = _collectedCompletedOrders ?? new List<int>();
        _collectedCompletedOrders.Clear();
        WareHourseDataAsset wareHourseDataAsset = new WareHourseDataAsset(_wareHourseData);
        int allcost = 0;
        for (int i = 0; i < _ordersInProgress.Count; i++)
        {
            if (wareHourseDataAsset.IsSufficientInventory(_ordersInProgress[i]._needItems, _ordersInProgress[i]._needItemsCount))
            {
                _collectedCompletedOrders.Add(_ordersInProgress[i]._itemIndex);
                allcost += _ordersInProgress[i]._orderFee;
                wareHourseDataAsset.DeductItems(_ordersInProgress[i]._needItems, _ordersInProgress[i]._needItemsCount);
            }
        }
        _allOrderCost = allcost;
        completeOrdercount = _collectedCompletedOrders.Count;
        return allcost;

    }

    string[] orderInfo = {"你有","条新增订单！" };
    public void Btn_AddOrders()
    {
        // Run only to find out whether any order is fillable, which picks the prompt text. The ad
        // button text comes from entry 2.
        Btn_GetAllOrders();
        var temp = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30050,30051,30006);
        HallRoomBuilder.instance.GetTipsWindow().SetFont(temp.Item2);
        if (_collectedCompletedOrders.Count > 0)
        {
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(temp.Item1[0],  false, true, "", temp.Item1[2], () => { Enter_AD(); });
        }
        else
        {
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow(temp.Item1[1], false, true, "", temp.Item1[2], () => { Enter_AD(); });
        }
    }
    private void Enter_AD()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("dingdan_sx");
        MonoSingleton<ADMgr>.Instance.PlayAD(IsAdCompleted);
    }
    /// <summary>
    /// Only a finished ad triggers the refresh; otherwise nothing happens.
    /// </summary>
    private void IsAdCompleted(bool _f)
    {
        if (_f)
        {
            StartCoroutine(RemoveAllOrders());
            HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
        }
    }
    /// <summary>
    /// Replaces every order with _maxOrderCount new ones that avoid the old ids. Rows slide out to
    /// the right with a 0.0214-second stagger. The data is then reloaded, rows slide back in from
    /// the left, and finally the list is sorted and drag is re-enabled.
    /// </summary>
    IEnumerator RemoveAllOrders()
    {
        _scrollViewResue.ControlScrollToTop(() => { });
        _CanvasGroup.SetActive(true);
        _scrollViewResue.EnableScrollViewDrag(false);
        _tempIntList.Clear();

        // The old ids are kept as the exclusion list before the save lists are cleared.
        _tempIntList.AddRange(_orderDataAsset.OrdersIDs);
        _orderDataAsset.OrdersIDs.Clear();
        _orderDataAsset.OrdersHeadIDs.Clear();
        _ordersInProgress.Clear();
        _orderDataAsset.OrdersStates.Clear();
        _tempDataList.Clear();
        StartBuildList();
        for (int i = 0; i < _maxOrderCount; i++)
        {
            _tempDataList.Add(BuilDOneOrder(_buildTempList, _tempIntList));
        }
        ResetBuildList();
        OrderWindowItemData tempdata = null;
        for (int i = 0; i < _tempDataList.Count; i++)
        {
            _orderDataAsset.OrdersIDs.Add(_tempDataList[i].GetItemID());

            tempdata = _tempDataList[i] as OrderWindowItemData;
            _orderDataAsset.OrdersHeadIDs.Add(tempdata._headId);
            _orderDataAsset.OrdersStates.Add(tempdata.IsCompleted ? OrderItemState.Complete : OrderItemState.UnComplete);
            _newAddItemIDs.Add(0);
            for (int j = 0; j < _newAddItemIDs.Count - 1; j++)
            {
                _newAddItemIDs[j]++;
            }
            _ordersInProgress.Add(_tempDataList[i] as OrderWindowItemData);
        }
        Font font = null;
        (string[], Font) tempFont = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20035, 20036);
        orderInfo = tempFont.Item1;
        font = tempFont.Item2;
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(orderInfo[0]+_maxOrderCount+orderInfo[1], font);

        Singleton<AudioSourceManager>.Instance.PlayAduioDelete();
        Transform tempts = null;
        for (int i = 0; i < _scrollViewResue.contentRectTransform.transform.childCount; i++)
        {
            // The first child of each content row is the part that slides.
            tempts = _scrollViewResue.contentRectTransform.transform.GetChild(i).GetChild(0);
            tempts.DOLocalMoveX(Screen.width, .35f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.0214f);
        }

        yield return new WaitForSeconds(.35f);
        _scrollViewResue.itemDataList.Clear();
        _scrollViewResue.itemDataList.AddRange(_tempDataList);
        _scrollViewResue.ReloadData();
        FlashSlider();
        FlashBtnRedPoint();

        _WareHourseShow.FlashInfo();
       

        for (int i = 0; i < _scrollViewResue.contentRectTransform.transform.childCount; i++)
        {
            tempts = _scrollViewResue.contentRectTransform.transform.GetChild(i).GetChild(0);
            // Starts the row one screen width to the left so it slides in.
            tempts.localPosition =new Vector3( -Screen.width, tempts.localPosition.y);
            tempts.DOLocalMoveX(0, .35f).SetEase(Ease.OutBack);
            Singleton<AudioSourceManager>.Instance.PlayAudioOrderFlash();
            yield return new WaitForSeconds(0.0214f);

        }

        int count = _scrollViewResue.contentRectTransform.transform.childCount;
        yield return new WaitForSeconds(.35f);
        // Dragging, disabled at the start, comes back only after the sort finishes.
        SortOrder(() => { _scrollViewResue.EnableScrollViewDrag(true); });
    }

    private void PlayAllCompleteOrderGoldEffect()
    {
        for (int i = 0; i < _collectedCompletedOrders.Count; i++)
        {
            int index=i;
            PlayGoldEffecf(_scrollViewResue.contentRectTransform.GetChild(index).position, _goldValue.transform.position);
        }
    }
    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="_startpos"></param>
    /// <param name="_tagetpos"></param>
    public void PlayGoldEffecf(Vector3 _startPos, Vector3 _endPos)
    {
        _GoldEffectPool.GetOneEffect().PlayEffect(_startPos, _endPos);
    }
    /// <summary>
    /// Plays a gold effect from the row at the given content child position.
    /// </summary>
    public void PlayOneEffect(int _index)
    {
        PlayGoldEffecf(_scrollViewResue.contentRectTransform.GetChild(_index).position, _goldValue.transform.position);
    }
    #endregion
    #endregion

    private void SetCount()
    {
        // All three use the saved count, so the window opens with the saved capacity.
        _maxOrderCount = _orderDataAsset.OrdersCount;
        _balanceCount = _orderDataAsset.OrdersCount;
        _scrollViewResue._poolCount = _orderDataAsset.OrdersCount;
    }
    /// <summary>
    /// 广告加订单
    /// </summary>
    /// <param name="_addCount1"></param>
    public void AddOrderCount(int _addCount1)
    {
        if (_isCanAddOrder)
        {
            var temp = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30052, 30006);
            HallRoomBuilder.instance.GetTipsWindow().SetFont(temp.Item2);
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow($"{temp.Item1[0]}{_addCount}", false, true, "", temp.Item1[1], () =>
            {
                _isCanAddOrder = false;
                _maxOrderCount += _addCount1;
                _balanceCount += _addCount1;
                _scrollViewResue._poolCount += _addCount1;
                for (int i = 0; i < _addCount1; i++)
                {
                    _scrollViewResue.BuildOneScrollViewItem();
                }
                GenerateOrders(true);
                HallRoomBuilder.instance.GetTipsWindow().BtnClick_CloseWindow();
            }, null, false, false, false);
        }


    }

    /// <summary>
    /// 广告加订单
    /// </summary>
    /// <param name="_addCount1"></param>
    private void AddOrderCountOut(int _addCount1)
    {
        if (_isCanAddOrder)
        {

            _isCanAddOrder = false;
            _maxOrderCount += _addCount1;
            _balanceCount += _addCount1;
            _scrollViewResue._poolCount += _addCount1;
            for (int i = 0; i < _addCount1; i++)
            {
                _scrollViewResue.BuildOneScrollViewItem();
            }
            GenerateOrders(true);

        }


    }

    /// <summary>
    /// Arms and applies at once, so the flag is already cleared when this returns.
    /// </summary>
    public void AddOrderCountOutSide(int _addCount1)
    {
        SatrtAddOrder(_addCount1);
        AddOrderCountOut(_addCount1);
    }

    /// <summary>
    /// 强制刷单
    /// </summary>
    public void FlashAllOrdes_Public()
    {
        _tempIntList.Clear();
        _tempIntList.AddRange(_orderDataAsset.OrdersIDs);
        _orderDataAsset.OrdersIDs.Clear();
        _orderDataAsset.OrdersHeadIDs.Clear();
        _ordersInProgress.Clear();
        _orderDataAsset.OrdersStates.Clear();
        _tempDataList.Clear();
        StartBuildList();
        for (int i = 0; i < _maxOrderCount; i++)
        {
            _tempDataList.Add(BuilDOneOrder(_buildTempList, _tempIntList));
        }
        ResetBuildList();
        OrderWindowItemData orderWindowItemData = null;
        for (int i = 0; i < _tempDataList.Count; i++)
        {
            _orderDataAsset.OrdersIDs.Add(_tempDataList[i].GetItemID());

            orderWindowItemData = _tempDataList[i] as OrderWindowItemData;
            _orderDataAsset.OrdersHeadIDs.Add(orderWindowItemData._headId);
            _orderDataAsset.OrdersStates.Add(orderWindowItemData.IsCompleted ? OrderItemState.Complete : OrderItemState.UnComplete);
            _newAddItemIDs.Add(0);
            for (int j = 0; j < _newAddItemIDs.Count - 1; j++)
            {
                _newAddItemIDs[j]++;
            }
            _ordersInProgress.Add(_tempDataList[i] as OrderWindowItemData);

        }
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20020);
    }
}
