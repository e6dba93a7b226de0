/*
 * Shows the items that did not fit into the warehouse and lets the player force them in. InitData
 * fills the pooled RemainingItem rows from parallel id and count lists, instantiating extra rows
 * from the prefab when the pool is too small, then opens the window and reads the stuff-in count
 * from the warehouse config for the current level. The confirm button runs the forced stuff-in.
 * The first use is free; later uses go through an ad, and a successful ad runs the same StuffIn
 * path. StuffIn copies every row's id and count into the warehouse data, refreshes the purchasing
 * window, and closes both this window and the one-click receipt window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背包不足窗口
/// </summary>
public class InsufficientBackpackWindow : HallWindowBase
{
    /// <summary>
    /// Its click listener is added in CaptureWindow, and ReleaseWindow removes all of its
    /// listeners.
    /// </summary>
    public Button _confirmButton;

    /// <summary>
    /// Pool of rows that InitData reuses and grows by instantiating _remainingObj under
    /// _parentItem; nothing here ever removes rows from it.
    /// </summary>
    public List<RemainingItem> _Items = new List<RemainingItem>();

    [Header("游戏物体")]
    public GameObject _remainingObj;


    public Transform _parentItem;

    PurchasingWindow _purchasingWindow;

    WareHourseDataAsset _wareHourseData;

    WareHourseCFGDataAsset _hourseCfgData;

    /// <summary>
    /// Scratch lists rebuilt on every stuff-in from _Items and handed to ForciblyStuffIn.
    /// </summary>
    public List<int> _ids = new List<int>();
    public List<int> _counts = new List<int>();

    PurchasingDataAsset _purchasingData;

    /// <summary>
    /// Set by FlashCutBackCount from the warehouse config row selected by the warehouse level.
    /// </summary>
    int _cutBackCount;

    public GameObject _adTvImage;

    /// <summary>
    /// Becomes true only when an ad finishes successfully; CloseWindow sends the "sairu_fq" event
    /// only while it is still false.
    /// </summary>
    bool _isViewAD;

    /// <summary>
    /// 存放没有被放进去东西的临时数据
    /// </summary>
    public List<RemainingItem> _tempList = new List<RemainingItem>();

    public Text _showCount;
    /// <summary>
    /// Set by InitData and cleared on close, so the close event is reported only for an opening
    /// made through InitData.
    /// </summary>
    bool _isOpenWindow { get; set; }

    /// <summary>
    /// The ad icon shows once the free stuff-in is used. Closing this window also closes the
    /// one-click receipt window.
    /// </summary>
    protected override void InitWindow()
    {
        base.InitWindow();
        _isViewAD = false;
        _hourseCfgData = CFGMananger.Instance.GetGameCFG<WareHourseCFGDataAsset>();
        // Loaded from the local save only when not already cached, and it must be set before
        // IsFirstStuffIn is read on the next line.
        _purchasingData = _purchasingData ?? DataManager.Instance.localSaveStruct.PurchasingDataAsset;
        _adTvImage.SetActive(!_purchasingData.IsFirstStuffIn);

        // The handler uses _purchasingWindow, which is assigned only in InitData.
        OnWindowClose += () =>
        {
            Debug.Log("关闭！");
            _purchasingWindow._oneClickReceiptWindow.BtnClick_CloseWindow();
        };
    }

    protected override void CloseWindow()
    {
        base.CloseWindow();
        // Fires only when the window was opened through InitData and no ad was completed during
        // that opening.
        if(!_isViewAD&&_isOpenWindow)
        {
            MonoSingleton<StatisticsMgr>.Instance.SetEvent("sairu_fq");
        }
        _isOpenWindow = false;
    }

    private void FlashCutBackCount()
    {
        // The config list is indexed directly by WarehourseLevel, so the level must be a valid
        // index, and _wareHourseData must already have been set by InitData.
        _cutBackCount = _hourseCfgData._wareHourseCfgs[_wareHourseData.WarehourseLevel]._numberOfStuffed;
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _confirmButton.onClick?.AddListener(Btn_ForciblyStuffIn);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _confirmButton.onClick?.RemoveAllListeners();
    }

    private void FlashShowItem()
    {
        List<RemainingItem> _showList = new List<RemainingItem>();
        for (int i = 0; i < _Items.Count; i++)
        {
            if(_Items[i]._count>0)
            {
                _showList.Add(_Items[i]);
            }
        }
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].Init();
            _Items[i].gameObject.SetActive(true);
        }
        for (int j = 0; j < _showList.Count; j++)
        {
            _Items[j].SetData(_purchasingWindow._Sprites[_showList[j]._id], _showList[j]._count, _showList[j]._id);
        }
        for (int j = _showList.Count; j < _Items.Count; j++)
        {
            _Items[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _iids and _ccounts are parallel lists, and every id must be a valid index into
    /// _purchasingWindow._Sprites. For example, with 5 pooled rows and 7 ids, rows 0–4 are refilled
    /// in place and two new rows are created for ids 5 and 6. With 3 ids, rows 0–2 are shown and
    /// rows 3–4 stay hidden with count zero.
    /// </summary>
    public void InitData(List<int> _iids, List<int> _ccounts, PurchasingWindow _window, WareHourseDataAsset _data)
    {
        _isOpenWindow = true;
        _purchasingWindow = _window;
        _wareHourseData = _data;
        _Items = _Items ?? new List<RemainingItem>(); 
        // More ids than rows: every pooled row is reused first, then the remainder are
        // instantiated and appended to the pool.
        if (_iids.Count > _Items.Count)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                _Items[i].Init();
                _Items[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < _Items.Count; i++)
            {
                _Items[i].gameObject.SetActive(true);
                _Items[i].SetData(_purchasingWindow._Sprites[_iids[i]], _ccounts[i], _iids[i]);
            }
            Debug.Log("大于");
            for (int i = _Items.Count; i < _iids.Count; i++)
            {
                // After SetParent the scale is reset to one, because reparenting keeps the world
                // transform and can change the local scale under a scaled UI parent.
                var _obj = Instantiate(_remainingObj);
                _obj.transform.SetParent(_parentItem);
                _obj.transform.localScale = Vector3.one;
                var _item = _obj.GetComponent<RemainingItem>();
                _item.SetData(_purchasingWindow._Sprites[_iids[i]], _ccounts[i], _iids[i]);
                _Items.Add(_item);
            }
        }
        else
        {
            // Hidden rows are passed through Init, which sets their count to zero. This matters
            // because Btn_ReceiptInspection sends every row, including hidden ones.
            for (int i = 0; i < _Items.Count; i++)
            {
                _Items[i].Init();
                _Items[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < _iids.Count; i++)
            {
                _Items[i].gameObject.SetActive(true);
                _Items[i].SetData(_purchasingWindow._Sprites[_iids[i]], _ccounts[i], _iids[i]);
            }
        }

        _purchasingWindow.ChnageAllCompleteCity();

        ReleaseWindow();
        OpenWindow();
        // Must run after _wareHourseData is assigned at the top of this method.
        FlashCutBackCount();
    }

    void Btn_ReceiptInspection()
    {
        // Every pooled row is sent, including hidden ones, which InitData has left with count
        // zero.
        _ids.Clear();
        _counts.Clear();
        for (int i = 0; i < _Items.Count; i++)
        {
            _ids.Add(_Items[i]._id);
            _counts.Add(_Items[i]._count);
        }
        _wareHourseData.ForciblyStuffIn(_ids, _counts);
    }

    private void EnterAD()
    {
        // OnViewADCompleted receives the result, and only a successful result leads to StuffIn.
        ADMgr.Instance.PlayAD(OnViewADCompleted, 0, 4);
    }

   

    /// <summary>
    /// 获取视频完成回调
    /// </summary>
    private void OnViewADCompleted(bool _f)
    {
        if (_f)
        {
            _isViewAD = true;
            StuffIn();
        }
    }

    private bool CheckIsRemaining()
    {
        for (int i = 0; i < _counts.Count; i++)
        {
            if(_counts[i]>0)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 强制放入
    /// </summary>
    private void Btn_ForciblyStuffIn()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        // The first stuff-in is free and clears the flag, so later presses go through the ad and
        // the ad icon appears on the next InitWindow.
        if (_purchasingData.IsFirstStuffIn)
        {
            _purchasingData.IsFirstStuffIn = false;
            StuffIn();
            return;
        }
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("sairu_daigou");
        EnterAD();     
    }

    /// <summary>
    /// Shared by the free path and the ad callback. The warehouse data is written before
    /// FlahsWareInfo runs, so the refresh happens after the contents have changed.
    /// </summary>
    private void StuffIn()
    {
        //更新 收货状态
        _purchasingWindow.ChnageAllCompleteCity();

        //数据传递给 data
        Btn_ReceiptInspection();
        HallRoomBuilder.instance.GetTipsPopUpsWindow()
              .ShowTipsPopUpsWindow(20016);
        //刷新WindowInfo
        _purchasingWindow.FlahsWareInfo();

        //隐藏窗口
        CloseWindow();
        //关闭 快速收货窗口
        _purchasingWindow._oneClickReceiptWindow.BtnClick_CloseWindow();
    }
}
