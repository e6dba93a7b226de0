/*
 * Shows the goods from a set of finished purchasing cities and moves them into the warehouse when
 * confirmed. InitData copies the city list, fills a pool of CityWoodsItem rows and opens the
 * window. The pool reuses existing rows and instantiates more from _completedCityObj when there
 * are more cities than rows. Confirming walks each row's item ids and counts, adds what fits into
 * WareHourseDataAsset and collects the overflow into _ids and _counts. With no overflow the
 * purchasing window marks all cities complete, shows tip 20016 and this window closes; otherwise
 * the insufficient-backpack window is handed the overflow lists.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OneClickReceiptWindow : HallWindowBase
{
    [Space(20)]
    public Button _confirmButton;

    [Space(10)]
    public GameObject _completedCityObj;

    public Transform _objParentTransform;
    /// <summary>
    /// Row pool reused across InitData calls; rows beyond the current city count stay hidden.
    /// </summary>
    public List<CityWoodsItem> _completedCityWoodsItems;

    [Header("数据相关")]
    private WareHourseDataAsset _wareHourseData;

    private PurchasingDataAsset _purchasingData;
    private PurchasingWindow _purchasingWindow;

    protected override void CaptureWindow()
    {
        base.CaptureWindow();

        // Added on capture and removed in ReleaseWindow, so confirm is wired only while the window
        // is captured.
        _confirmButton.onClick?.AddListener(Btn_ReceiptInspection);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();

        _confirmButton.onClick?.RemoveAllListeners();
    }

    /// <summary>
    /// Copy of the last city list passed to InitData; Btn_ReceiptInspection sends one statistics
    /// event per entry.
    /// </summary>
    private List<int> _tempList;

    #region 检查相关   装不下的Id 个数

    /// <summary>
    /// Parallel lists: _ids[k] is an item id that did not fit and _counts[k] is its leftover
    /// amount; both are rebuilt on each confirm.
    /// </summary>
    [Header("检查相关   装不下的Id 个数")] public List<int> _ids = new List<int>();

    public List<int> _counts = new List<int>();

    #endregion

    public void InitData(List<int> _completedcity, PurchasingDataAsset _data, PurchasingWindow _window)
    {
        // Cleared and refilled rather than assigned, so later changes to the caller's list do not
        // reach it.
        _tempList = _tempList ?? new List<int>();
        _tempList.Clear();
        _tempList.AddRange(_completedcity);

        _purchasingData = _data;
        _purchasingWindow = _window;
        _wareHourseData = MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        if (_completedCityWoodsItems == null)
        {
            _completedCityWoodsItems = new List<CityWoodsItem>();
        }

        for (int i = 0; i < _completedCityWoodsItems.Count; i++)
        {
            _completedCityWoodsItems[i].Init();
            _completedCityWoodsItems[i].HideItem();
        }

        // More cities than rows: fill every existing row, then instantiate one row per extra city.
        // For example, 3 rows and 5 cities fills rows 0 to 2 and creates rows 3 and 4.
        if (_completedcity.Count > _completedCityWoodsItems.Count)
        {
            for (int i = 0; i < _completedCityWoodsItems.Count; i++)
            {
                _completedCityWoodsItems[i].ShowItem();
                _completedCityWoodsItems[i].InitCompletedCityInfo(_completedcity[i], _purchasingData, _purchasingWindow);
            }

            for (int i = _completedCityWoodsItems.Count; i < _completedcity.Count; i++)
            {
                var _go = GameObject.Instantiate(_completedCityObj);
                var _item = _go.GetComponent<CityWoodsItem>();
                _go.transform.SetParent(_objParentTransform);
                // SetParent keeps the world transform by default, so local scale is reset to one
                // after reparenting.
                _go.transform.localScale = UnityEngine.Vector3.one;

                _item.ShowItem();
                _item.InitCompletedCityInfo(_completedcity[i], _purchasingData, _purchasingWindow);
                _completedCityWoodsItems.Add(_item);
            }
        }
        else
        {
            for (int i = 0; i < _completedCityWoodsItems.Count; i++)
            {
                _completedCityWoodsItems[i].Init();
                _completedCityWoodsItems[i].HideItem();
            }

            // Enough rows: only the first _completedcity.Count rows are shown and filled; the rest
            // stay hidden.
            for (int i = 0; i < _completedcity.Count; i++)
            {
                _completedCityWoodsItems[i].ShowItem();
                _completedCityWoodsItems[i].InitCompletedCityInfo(_completedcity[i], _purchasingData, _purchasingWindow);
            }
        }

        OpenWindow();
    }

    private void Btn_ReceiptInspection()
    {
        Debug.Log("收货检查");

        _ids.Clear();
        _counts.Clear();
        for (int i = 0; i < _completedCityWoodsItems.Count; i++)
        {
            for (int j = 0; j < _completedCityWoodsItems[i]._itemcounts.Count; j++)
            {
                Debug.Log("剩余数量====》" + _wareHourseData.WarehourseRemainingCount);
                // Per item: with no space left, the whole positive count overflows. With enough
                // space, the item is added in full. Otherwise only the remaining space is added.
                if (_wareHourseData.WarehourseRemainingCount > 0)
                {
                    if ((_wareHourseData.WarehourseRemainingCount - _completedCityWoodsItems[i]._itemcounts[j] >= 0))
                    {
                        if (_completedCityWoodsItems[i]._itemcounts[j] > 0)
                        {
                            _wareHourseData.ADDItemsSingle(_completedCityWoodsItems[i]._itemids[j], _completedCityWoodsItems[i]._itemcounts[j]);
                        }
                    }
                    else
                    {
                        // Remaining space is captured before the add, and the overflow is computed
                        // from it. For example, 5 free and 8 items adds 5 and records 3 as
                        // overflow.
                        var _remain = _wareHourseData.WarehourseRemainingCount;
                        _wareHourseData.ADDItemsSingle(_completedCityWoodsItems[i]._itemids[j],
                            _wareHourseData.WarehourseRemainingCount);
                        _ids.Add(_completedCityWoodsItems[i]._itemids[j]);
                        _counts.Add(_completedCityWoodsItems[i]._itemcounts[j] - _remain);
                    }
                }
                else
                {
                    if (_completedCityWoodsItems[i]._itemcounts[j] > 0)
                    {
                        _ids.Add(_completedCityWoodsItems[i]._itemids[j]);
                        _counts.Add(_completedCityWoodsItems[i]._itemcounts[j]);
                    }
                }
            }
        }

        // An empty overflow list means everything fit.
        if (_ids.Count == 0)
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            _purchasingWindow.ChnageAllCompleteCity();
            HallRoomBuilder.instance.GetTipsPopUpsWindow()
                .ShowTipsPopUpsWindow(20016);
            _purchasingWindow.FlahsWareInfo();
            CloseWindow();
        }
        else
        {
            _purchasingWindow._insufficientBackpackWindow.InitData(_ids, _counts, _purchasingWindow, _wareHourseData);
        }

        // One event per completed city, with the loop index as its value.
        for (int i = 0; i < _tempList.Count; i++)
        {
            var _ssid = i;
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_asdsh", _ssid.ToString());
        }

        // Refreshes the purchasing window's warehouse display in both branches.
        _purchasingWindow.FlahsWareInfo();
    }
}
