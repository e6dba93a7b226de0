/*
 * Renders one order in the order window's scroll list and handles its two buttons.
 * UpdateSetDataToItem looks the order up by index in the window's _ordersInProgress and fills the
 * head icon, the fee and each OrderWantItem from warehouse stock. It then switches the row between
 * complete and uncomplete visuals, saves that state, and for type 0 orders sets the city caption.
 * Completing opens a gold popup offering the fee or double the fee; either choice adds the gold,
 * deducts the warehouse items and asks the window to remove the order. The go-complete button
 * sends the player to the city of the first unmet wood. Visibility is mostly switched by
 * localScale rather than SetActive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.Events;

public class OrderWindowItem : ScrollViewItemBase
{
    //-----------核心属性
    [Header("核心属性")]
    public int _curItemID;
    /// <summary>
    /// Index into _orderWindow._ordersInProgress, set on each data update; CallOrder and
    /// FlashItemState read it later.
    /// </summary>
    public int _curItemIndex;
    //---------------------新的接口

    [Space(10f)]
    [Header("新的接口")]
    public OrderItemState _orderItemState;     //--------------------订单完成状态
    public List<OrderWantItem> _WantItems;      //-----期望物品集合
    public Text _rewardValue;         //-----订单金额
    public Text _taskschedule;       //进度展示
    public Image _redPoint;         //完成时的红色文本
    public Image _isNew;            //当订单完成状态了，就会显示出来，对应就显示了完成两个物品
    public GameObject _uncompletedBg;    //未完成订单的背景
    public GameObject _completedBg;     //已完成订单的背景

    //--------------------订单按钮
    [Space(20f)]
    [Header("订单按钮")]
    //-------新的按钮
    public GameObject _nuCompleteObj;   //前往完成对象
    public GameObject _completeObj;     //完成对象
    public Button _completeButton;  //完成按钮
    public Button _unCompleteButton; // 前往完成按钮

    [Header("外部引用")]
    private OrderWindow _orderWindow;

    [Header("缓存")]
    [HideInInspector]
    public OrderWantItem _tempItem;          // 用于点击时缓存上一个
    [HideInInspector]
    public OrderWindowItemData _tempWindowItemData;

    [Header("发布人头像")]
    public Image _headImage;

    [Header("订单的类型相关")]
    public Text _orderInfoSingle;    //纯粹文本
    public GameObject _orderInfoMix;      // 混合对象

    private StringBuilder _builder;
    public Image _orderTypeCityBg;       // 订单的城市背景  

    /// <summary>
    /// Wraps the city name in two dashes on each side: each pass appends " -" and prepends "- ", so
    /// "Oak" becomes "- - Oak - -"; the builder is created once and cleared on every call.
    /// </summary>
    void SetOederInfoText(string _cityName)
    {
        if (_builder == null)
        {
            _builder = new StringBuilder();
        }

        _builder.Clear();
        _builder.Append(_cityName);
        for (int i = 0; i < 2; i++)
        {
            _builder.Append(" -");
            _builder.Insert(0, "- ");
        }

        _orderInfoSingle.font = CFGMananger.Instance.GetCurrentLanguageFont();

        _orderInfoSingle.text = _builder.ToString();
    }

    void SetOrderCityBg(int _cityID)
    {
        _orderTypeCityBg.overrideSprite = HallRoomSprite.Instance.GetCityBg(_cityID);
    }

    public Transform _childTran
    {
        get
        {
            return transform.GetChild(0);
        }
    }

    public void OrderInfoTextInit()
    {
        if (_tempWindowItemData == null)
        {
            Debug.LogError("数据项为空");
            return;
        }
        // Type 0 shows the plain caption and the city background for one target city; type 1 shows
        // the mixed object and hides both; other values leave the visuals untouched.
        switch (_tempWindowItemData._orderType)
        {
            case 0:
                _orderInfoSingle.transform.localScale = Vector3.one;
                _orderInfoMix.transform.localScale = Vector3.zero;
                _orderTypeCityBg.transform.localScale = Vector3.one;
                int _goCity = GetFirstTimeGoCityID();
                // -1 comes back only when the window reference is missing, and the caption then
                // keeps its previous text.
                if (_goCity == -1)
                    return;
                MapCFG _cityCfg = _orderWindow._mapCfg._mapCfgs[_goCity];
                SetOederInfoText((_cityCfg._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).Item1) ? _cityCfg._mapName : _cityCfg._mapProvinceName));
                SetOrderCityBg(_goCity);
                break;
            case 1:
                _orderInfoSingle.transform.localScale = Vector3.zero;
                _orderInfoMix.transform.localScale = Vector3.one;
                _orderTypeCityBg.transform.localScale = Vector3.zero;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Returns the city of the first icon that has a wood and an unmet requirement, otherwise the
    /// city of the first icon's wood; for example, woods 5 (met) and 9 (unmet) give the city of
    /// specialty 9.
    /// </summary>
    int GetFirstTimeGoCityID()
    {
        if (_orderWindow == null)
        {
            return -1;
        }

        for (int i = 0; i < _WantItems.Count; i++)
        {
            if (!_WantItems[i]._isCompleted && _WantItems[i]._woodID != -1)
            {
                return _orderWindow._specialtyCfg._SpecialtyCfgs[_WantItems[i]._woodID].cityBelongSpecialty;
            }
        }
        return _orderWindow._specialtyCfg._SpecialtyCfgs[_WantItems[0]._woodID].cityBelongSpecialty;
    }



    /// <summary>
    /// Wires both buttons, clearing old listeners first so a handler is never added twice.
    /// </summary>
    private void Start()
    {

        _completeButton.onClick?.RemoveAllListeners();
        _completeButton.onClick?.AddListener(Btn_Complete);

        _unCompleteButton.onClick?.RemoveAllListeners();
        _unCompleteButton.onClick?.AddListener(Btn_Uncompleted);
        //--------------初始化外部引用
        _orderWindow = HallRoomBuilder.instance.GetOrderWindow();
    }


    /// <summary>
    /// Adds this row to the window's _orderWindowItems list; each call adds another entry.
    /// </summary>
    public override void Init()
    {
        base.Init();
        //强制初始化其关联对象！

        //--------------初始化外部引用
        _orderWindow = HallRoomBuilder.instance.GetOrderWindow();
        _orderWindow._orderWindowItems.Add(this);

    }




    /// <summary>
    /// Resets every icon to the empty, hidden state, so icons beyond the order's need count stay
    /// hidden after WantItemSetData.
    /// </summary>
    void WantItemInit()
    {
        for (int i = 0; i < _WantItems.Count; i++)
        {
            _WantItems[i].Init(this);
        }
    }



    // 用于设置完成订单的数量
    int GetCompletedWantItemCount()
    {
        int _counts = 0;
        for (int i = 0; i < _WantItems.Count; i++)
        {
            if (_WantItems[i]._isCompleted)
            {
                _counts++;
            }
        }
        return _counts;
    }

    void WantItemSetData(OrderWindowItemData _item)
    {
        // Icon i shows need i, so the row needs at least as many icons as the order has needs;
        // stock 3 of 5 needed shows "3/5" with the red outline.
        for (int i = 0; i < _item._needItems.Count; i++)
        {
            if (_item._wareHourseData.GetItemCount(_item._needItems[i]) >= _item._needItemsCount[i])
            {
                string _sche = _item._wareHourseData.GetItemCount(_item._needItems[i]) + "/" + _item._needItemsCount[i];
                _WantItems[i].SetData(_item._needItems[i], _orderWindow._Sprites[_item._needItems[i]], _sche, true);
            }
            else
            {
                string _sche = _item._wareHourseData.GetItemCount(_item._needItems[i]) + "/" + _item._needItemsCount[i];
                _WantItems[i].SetData(_item._needItems[i], _orderWindow._Sprites[_item._needItems[i]], _sche, false);
            }
        }
    }

    /// <summary>
    /// Icons are reset first; the state then comes from IsCompleted, which re-checks warehouse
    /// stock, before the icons and the caption are filled.
    /// </summary>
    public override void UpdateSetDataToItem(IScrollViewItemDataBase data)
    {
        WantItemInit();
        _curItemID = data.GetItemID();
        _curItemIndex = data.GetIndex();
        // The order is taken from the window's list by index, not from the passed data object.
        OrderWindowItemData _item = _orderWindow._ordersInProgress[_curItemIndex];
        _tempWindowItemData = _item;
        _headImage.overrideSprite = HallRoomSprite.Instance._OrderHeadSprites[_item._headId];

        _rewardValue.text = "x" + _item._orderFee.ToString();
        if (_item.IsCompleted)
        {
            ChangeItemState(OrderItemState.Complete);
            // Recorded into the saved order states only when that list is long enough for the
            // index.
            _item.SaveState(OrderItemState.Complete);
        }
        else
        {
            ChangeItemState(OrderItemState.UnComplete);
            _item.SaveState(OrderItemState.UnComplete);
        }
        WantItemSetData(_item);
        OrderInfoTextInit();
    }

    public void FlashItemState()
    {
        switch (_orderItemState)
        {
            case OrderItemState.UnComplete:
                _completeObj.transform.localScale = Vector3.zero;
                _nuCompleteObj.transform.localScale = Vector3.one;
                _redPoint.transform.localScale = Vector3.zero;
                _uncompletedBg.transform.localScale = Vector3.one;
                _completedBg.transform.localScale = Vector3.zero;
                // The new badge is hidden when this index is listed in _newAddItemIDs; otherwise
                // its scale is left as it is.
                if (_orderWindow._newAddItemIDs.Contains(_curItemIndex))
                {
                    _isNew.transform.localScale = Vector3.zero;
                }
                break;
            case OrderItemState.Complete:
                _completeObj.transform.localScale = Vector3.one;
                _nuCompleteObj.transform.localScale = Vector3.zero;
                _redPoint.transform.localScale = Vector3.one;
                _isNew.transform.localScale = Vector3.zero;
                _uncompletedBg.transform.localScale = Vector3.zero;
                _completedBg.transform.localScale = Vector3.one;
                break;
        }
    }

    public void ChangeItemState(OrderItemState _state)
    {
        _orderItemState = _state;
        FlashItemState();
    }

    /// <summary>
    /// Pays the fee times _beishu (1 or 2 from Btn_Complete), for example fee 120 with 2 gives 240,
    /// then deducts the needed items; the window receives the row's sibling position for the effect
    /// and removal, plus the data index.
    /// </summary>
    public void CallOrder(int _beishu = 1)
    {
        HallRoomService.Instance.ChangeGold(_orderWindow._ordersInProgress[_curItemIndex]._orderFee * _beishu, _orderWindow.SetGoldValue, true);   //金币的增加
        _orderWindow._CanvasGroup.SetActive(true);

        _orderWindow._ordersInProgress[_curItemIndex].DeductionWarehouseitems();     // 根据订单需求减掉仓库数量

        _orderWindow.PlayOneEffect(transform.GetSiblingIndex());

        _orderWindow.DeleteFingerOneOrder(transform.GetSiblingIndex(), _curItemIndex);
    }

    /// <summary>
    /// Builds the labels "+fee" and "+2×fee" followed by localized text 30019 and passes matching
    /// callbacks to the gold popup; the double choice also logs an event.
    /// </summary>
    private void Btn_Complete()
    {
        var textInfoTupel = CFGMananger.Instance.GetDynamicText(30019);
        _orderWindow._GetGoldWindow.SetFont(textInfoTupel.Item2);
        string _1 = "+" + _tempWindowItemData._orderFee + textInfoTupel.Item1;
        string _2 = "+" + _tempWindowItemData._orderFee * 2 + textInfoTupel.Item1;
        Action _act1 = () =>
        {
            CallOrder();
        };
        Action _act2 = () =>
        {
            CallOrder(2);
            StatisticsMgr.Instance.SetEvent("dingdan_sbjf");
        };
        OrderGetGoldWindowItem _item = new OrderGetGoldWindowItem(_1, _2, _act1, _act2);
        _orderWindow._GetGoldWindow.Init(_item, _orderWindow.OrderDataAsset, 1);
    }

    /// <summary>
    /// Shows a tip and stops unless the target city is unlocked, is not -1 and has a level module
    /// service at its index; otherwise it closes the window, switches to area choice, and gives the
    /// module's downloader check two callbacks: one opens the city's level window, the other
    /// scrolls to the city.
    /// </summary>
    private void Btn_Uncompleted()
    {
        int _cityid = GetFirstTimeGoCityID();
        if (!_orderWindow.GetHallData().GetCityIsUnLock(_cityid))
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20019);
            return;
        }
        if (_cityid == -1)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20018);
            return;
        }
        List<LevleModuelService> _services = HallRoomService.Instance._ChooseLevelsService.GetLevelMoudleServices;
        // Guards the index into _services used below.
        if (_cityid >= _services.Count)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20018);
            return;
        }
        StatisticsMgr.Instance.SetEvent("dingdan_qwc", _cityid.ToString());
        _orderWindow.BtnClick_CloseWindow();
        HallRoomService.Instance.DirectGoToChooseArea();
        _services[_cityid]._DownLoader.CheckModuleState(() => { HallRoomBuilder.instance.GetLevelChooseWindow().OpenWinow(_cityid); }, () => {
            // 这里做自动定位城市的
            HallRoomService.Instance._ChooseLevelsService._LevelSvrollViewHelper.PositionFingerCity(_cityid);
        });
    }

    /// <summary>
    /// Hides the badge by scale only; OpenIsNew also activates its object.
    /// </summary>
    public void CloseIsNew()
    {
        _isNew.transform.localScale = Vector3.zero;
    }

    public void OpenIsNew()
    {
        _isNew.gameObject.SetActive(true);
        _isNew.transform.localScale = Vector3.one;
    }

    #region   表现相关内容

    [Header("帮助")]
    [HideInInspector]
    public List<string> _itemProgressStr = new List<string>();

    #endregion
}
