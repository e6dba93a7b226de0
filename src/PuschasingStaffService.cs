/*
 * Staff-assignment window for purchasing in one city. Init loads save and config data, writes the
 * city title and info text, lays out the recruited staff list, clears the assignment slots and
 * shows or hides the recruitment prompt. AddStaff places staff into StaffShowItem slots, and each
 * slot gets a pooled animated StaffItemDragin; the info text shows base count times filled slots.
 * Confirming passes the filled-slot count to the city module, removes the assigned staff from the
 * recruited list and closes. SetCityModule must run before Init, because the info text reads the
 * module through GetBaseCount, and ReleaseWindow clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PuschasingStaffService : HallWindowBase
{
    public Text _purchasingInfo;
    public List<StaffShowItem> _showStaffs;
    public List<StaffItem> _havedStaffs;
    /// <summary>
    /// Scratch list of usable staff, rebuilt on each one-click add.
    /// </summary>
    private List<StaffItem> _tempStaffs;
    [HideInInspector] public List<Sprite> _staffsSps;
    [HideInInspector] public PurchasingCityModule _tempModule;

    #region Staffs

    [Header("Staffs")] public Transform _staffTransform;

    public GameObject _staffObj;

    #endregion

    #region 确定按钮

    [Header("确定按钮")] public Button _comfirmButton;

    #endregion

    [Header("一键添加按钮")] public Button _oneClickAdd;

    private string _purchasingCityName;
    private string _purchasingTime;
    private string _purchasingEffectiveness;

    [HideInInspector] public Sprite[] _Sprites;
    private RecuitmentDataAsset_New _recruitmentData;
    
    /// <summary>
    /// Upper limit on how many usable staff one-click add selects.
    /// </summary>
    [Header("数量优化")] public int _maxStaffCount;

    #region Data

    [Header("数据")] private PurchasingCFGDataAsset _purchasingCfgData;

    private PurchasingDataAsset _purchasingData;

    private MapCFGDataAsset _mapCfgData;

    #endregion

    #region 城市名称

    public Text _titleName;

    #endregion

    #region 选人细节

    [Header("选人细节")] public GameObject _gotoRecuritment;

    public Button _gotoRecuritButton;
    private PurchasingWindow _purchasingWindow;

    #endregion

    #region AIdleObj

    /// <summary>
    /// Prefabs indexed by staff id; _unUseItems holds idle pooled instances, and _usingItems holds
    /// those instantiated for slots.
    /// </summary>
    public List<StaffItemDragin> _Dragins;
    public List<StaffItemDragin> _unUseItems;
    public List<StaffItemDragin> _usingItems;
    public Transform _iedlTran;

    #endregion

    public void Init(int _id, PurchasingWindow _window)
    {
        _purchasingWindow = _window;
        _Sprites = MonoSingleton<HallRoomSprite>.Instance._staffSprites;
        _recruitmentData = MonoSingleton<DataManager>.Instance.localSaveStruct.RecuitmentDataAssetNew;
        _purchasingCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<PurchasingCFGDataAsset>();
        _purchasingData = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        _mapCfgData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _tempStaffs = _tempStaffs ?? new List<StaffItem>();

        // SetInfo stores the city and time strings that every later FLashInfo call prepends.
        // FlashShowItems empties all slots silently, so the window opens with none assigned.
        InitTitleName(_id);
        SetInfo(_id);
        BuildSomeStaff();
        FlashShowItems();
        InitGotoRecuritment();
        OpenWindow();
    }

    private void InitGotoRecuritment()
    {
        _gotoRecuritButton.onClick?.RemoveAllListeners();
        _gotoRecuritButton.onClick.AddListener(Btn_GotoRecutitment);
        // The go-to-recruitment prompt is shown only when no staff have been recruited.
        if (_recruitmentData.AlreadyRecruitedPersonIDs.Count <= 0)
        {
            _gotoRecuritment.gameObject.SetActive(true);
            return;
        }

        _gotoRecuritment.gameObject.SetActive(false);
    }

    private void Btn_GotoRecutitment()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("dgdj_qzm");
        CloseWindow();
        HallRoomBuilder.instance.GetPurchasingWindow().BtnClick_CloseWindow();
        HallRoomBuilder.instance.GetRecruitmentWindow().BtnCLick_OpenWindow();
    }

    private void InitTitleName(int _id)
    {
        var _citys = _mapCfgData._mapCfgs[_id];
        _titleName.font = CFGMananger.Instance.GetCurrentLanguageFont();
        // Uses the map name when the province name equals dynamic text 30073, otherwise the
        // province name; SetInfo applies the same rule.
        _titleName.text = _citys._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).str)
            ? _citys._mapName
            : _citys._mapProvinceName;
    }

    private void FlashShowItems()
    {
        for (int i = 0; i < _showStaffs.Count; i++)
        {
            _showStaffs[i].Btn_Click(false);
        }
    }

    public void FLashInfo()
    {
        var _textts = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30020, 30021 });
        _purchasingInfo.font = _textts.font;
        // For example, a base count of 10 with 3 filled slots puts 30 between texts 30020 and
        // 30021.
        _purchasingEffectiveness = $"{_textts.texts[0]}{GetBaseCount() * (GetShowStaffCount())}{_textts.texts[1]}";

        _purchasingInfo.text = _purchasingCityName + _purchasingTime + _purchasingEffectiveness;
    }

    void SetInfo(int _cityid)
    {
        var _currentCity = _mapCfgData._mapCfgs[_cityid];

        var _cityInfo = _purchasingCfgData._purchasingCitys[_cityid];

        var _textts = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] {30022, 30023});
        _purchasingInfo.font = _textts.font;
        _purchasingCityName = _textts.texts[0] +
                              (_currentCity._mapProvinceName.Equals(CFGMananger.Instance.GetDynamicText(30073).str)
                                  ? _currentCity._mapName
                                  : _currentCity._mapProvinceName) +
                              "\n";
        TimeSpan ts = TimeSpan.FromSeconds(_cityInfo._purchasingTime);
        // Purchasing time in seconds, formatted as hours, minutes and seconds; for example, 3725
        // becomes 01:02:05.
        string formattedTime = ts.ToString(@"hh\:mm\:ss");
        _purchasingTime = _textts.texts[1] + formattedTime + "\n";

        FLashInfo();
    }

    private int GetShowStaffCount()
    {
        int _count = 0;
        for (int i = 0; i < _showStaffs.Count; i++)
        {
            // A slot counts as filled when it holds a StaffItem.
            if (_showStaffs[i]._item != null)
            {
                _count++;
            }
        }

        return _count;
    }

    public void AddStaff(StaffItem _item)
    {
        // Places the staff in the first empty slot, greys its list image and refreshes the text.
        // With all slots full, it resets the staff's _isShow flag and shows tip 20006 instead.
        for (int i = 0; i < _showStaffs.Count; i++)
        {
            if (_showStaffs[i]._item == null)
            {
                _showStaffs[i].ShowStaff(_item, BuildStaffDragin(_item._staffID));
                _item._image.color = Color.gray;
                FLashInfo();
                return;
            }
        }

        _item._isShow = false;

        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20006);
    }

    public bool ShowItemIsFull()
    {
        for (int i = 0; i < _showStaffs.Count; i++)
        {
            if (_showStaffs[i]._item == null)
            {
                return false;
            }
        }

        return true;
    }

    public void SetCityModule(PurchasingCityModule _cityModule)
    {
        _tempModule = _cityModule;
    }

    public void PurchasingCity(PurchasingCityModule _cityModule)
    {
        if (_cityModule == null) return;
        // Refuses with tip 20007 when no slot is filled.
        if (GetShowStaffCount() == 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20007);
            return;
        }

        MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_sddg", _cityModule._cityID.ToString());
        int _purchasingCount = GetShowStaffCount();
        var _basecount = GetBaseCount();
        // Passes the person count and the total; for example, 3 staff with base 10 gives 30.
        _cityModule.SetPurchasingPersonCount(GetShowStaffCount(), _purchasingCount * _basecount);
        _cityModule.ChangeState(PurchasingCityState.Speeding);

        // Assigned staff are first marked -1 by their _staffItemIndex and removed afterwards, so
        // indices stay valid while marking. Removal runs backwards so RemoveAt does not shift
        // entries not yet checked.
        for (int i = 0; i < _showStaffs.Count; i++)
        {
            if (_showStaffs[i]._item != null)
            {
                _recruitmentData.AlreadyRecruitedPersonIDs[_showStaffs[i]._item._staffItemIndex] = -1;
            }
        }

        for (int i = _recruitmentData.AlreadyRecruitedPersonIDs.Count - 1; i >= 0; i--)
        {
            if (_recruitmentData.AlreadyRecruitedPersonIDs[i] == -1)
            {
                _recruitmentData.AlreadyRecruitedPersonIDs.RemoveAt(i);
            }
        }

        // Counts on _tempModule, which is the same module when this is called from the confirm
        // button.
        _tempModule.AddPurchasingCount();

        CloseWindow();
    }

    #region BuildSomeStaff

    public void BuildSomeStaff()
    {
        // More recruits than list rows: reuse every row, then instantiate rows for the rest.
        // Otherwise every row is disabled and one row per recruit is re-enabled. Each recruit's id
        // selects its sprite from _Sprites, and its list position is passed along with it.
        if (_recruitmentData.AlreadyRecruitedPersonIDs.Count>_havedStaffs.Count)
        {
            for (int i = 0; i < _havedStaffs.Count; i++)
            {
                _havedStaffs[i].SetCanUse(true);
                _havedStaffs[i].InitStaff(_Sprites[_recruitmentData.AlreadyRecruitedPersonIDs[i]], this, i, _recruitmentData.AlreadyRecruitedPersonIDs[i]);
            }
            for (int i = _havedStaffs.Count; i < _recruitmentData.AlreadyRecruitedPersonIDs.Count; i++)
            {
                var _go = GameObject.Instantiate(_staffObj);
                _go.transform.SetParent(_staffTransform);
                _go.transform.localScale= Vector3.one;
                var _item = _go.GetComponent<StaffItem>();
                _item.SetCanUse(true);
                _item.InitStaff(_Sprites[_recruitmentData.AlreadyRecruitedPersonIDs[i]], this, i, _recruitmentData.AlreadyRecruitedPersonIDs[i]);
                _havedStaffs.Add(_item);
            }
        }
        else
        {
            for (int i = 0; i < _havedStaffs.Count; i++)
            {
                _havedStaffs[i].SetCanUse(false);
            }
            for (int i = 0; i < _recruitmentData.AlreadyRecruitedPersonIDs.Count; i++)
            {
                _havedStaffs[i].SetCanUse(true);
                _havedStaffs[i].InitStaff(_Sprites[_recruitmentData.AlreadyRecruitedPersonIDs[i]], this, i,_recruitmentData.AlreadyRecruitedPersonIDs[i]);
            }
        }
    }

    #endregion

    #region CaptureWindow

    protected override void CaptureWindow()
    {
        base.CaptureWindow();

        _comfirmButton.onClick?.AddListener(Btn_PurchasingCity);
        _oneClickAdd.onClick?.AddListener(Btn_OneClickAdd);
    }

    private void Btn_PurchasingCity()
    {
        PurchasingCity(_tempModule);
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
    }

    private void Btn_OneClickAdd()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        // With no staff rows at all, tip 20023 is shown.
        if (_havedStaffs.Count <= 0)
        {
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20023);
            return;
        }

        _tempStaffs.Clear();
        int _canusecount = 0;
        for (int i = 0; i < _havedStaffs.Count; i++)
        {
            if (_havedStaffs[i]._isCanUse)
            {
                _canusecount++;
                _tempStaffs.Add(_havedStaffs[i]);
            }
        }

        // Selects at most _maxStaffCount usable staff in list order; for example, 7 usable with a
        // limit of 5 clicks the first 5.
        if (_canusecount >= _maxStaffCount)
        {
            for (int i = 0; i < _maxStaffCount; i++)
            {
                _tempStaffs[i].Btn_ClickNoSound();
            }
        }
        else
        {
            for (int i = 0; i < _tempStaffs.Count; i++)
            {
                _tempStaffs[i].Btn_ClickNoSound();
            }
        }
        // Reads the city id from _tempModule, so the module must be set.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("daigou_yjfp", _tempModule._cityID.ToString());
    }

    #endregion

    #region ReleaseWindow

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _comfirmButton.onClick?.RemoveAllListeners();
        _oneClickAdd.onClick?.RemoveAllListeners();
        // Cleared, so a later opening needs SetCityModule again before Init.
        _tempModule = null;
    }

    #endregion

    private int GetBaseCount()
    {
        var _moduledata = _tempModule._moduleData;
        // The base amount per staff member comes from the purchasing window, given the module's
        // purchasing count and city id.
        return _purchasingWindow.GetBaseCount(_moduledata.CityPurchasingCount, _moduledata.CityID);
    }

    public StaffItemDragin BuildStaffDragin(int _idd)
    {
        // Reuses an idle instance with the same id before instantiating a new one from
        // _Dragins[_idd].
        var _staff = GetStaffDragin(_idd);
        if (_staff == null)
        {
            var _itemDragin = GameObject.Instantiate(_Dragins[_idd]);
            _usingItems.Add(_itemDragin);
            // A new instance's animation is stopped, then handed to HCUtils.TimeTween with a
            // random value between 0 and 1 and a callback that plays it again.
            _itemDragin._ArmatureComponent.animation.Stop(null);
            
            HCUtils.TimeTween(UnityEngine.Random.value, () => { _itemDragin._ArmatureComponent.animation.Play(null, -1); }, null);
            
            _staff = _itemDragin;
        }

        return _staff;
    }

    private StaffItemDragin GetStaffDragin(int _idd)
    {
        StaffItemDragin _dragin = null;
        // Searches from the end and removes the match from the idle list; returns null when none
        // has that id.
        for (int i = _unUseItems.Count - 1; i >= 0; i--)
        {
            if (_unUseItems[i]._id == _idd)
            {
                _dragin = _unUseItems[i];
                _unUseItems.RemoveAt(i);
                return _dragin;
            }
        }

        return _dragin;
    }

    public void OverDothing(StaffItemDragin _staffItem)
    {
        // Returns an instance to the idle pool, parking it under _iedlTran.
        _staffItem.transform.SetParent(_iedlTran);
        _usingItems.Remove(_staffItem);
        _unUseItems.Add(_staffItem);
    }
}
