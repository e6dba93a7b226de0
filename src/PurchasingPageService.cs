/*
 * Keeps one PurchasingCityModule card per unlocked city id. InitPage stores the window and data
 * and calls FlashPage, which instantiates cards from the template for ids added to the hall's
 * unlocked list since the last call, then re-runs InitCity on every card. The two collect methods
 * gather Completed cards into _AllcompleteModules, and CompletedCityModuel returns those cards to
 * UnLock and empties the list, so a collect call must come first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 代购界面服务器
/// </summary>
public class PurchasingPageService : MonoBehaviour
{
    [HideInInspector]
    public List<PurchasingCityModule> _AllcompleteModules;

    [SerializeField]
    private List<PurchasingCityModule> _purchasingCityModules;

    PurchasingDataAsset _purchasingData;
    PurchasingWindow _purchasingWindow;
    [Header("CityModule")]
    public PurchasingCityModule _PurchasingCityModule;


    public void FlashPage()
    {
        //1.1 需要增加解锁个数
        if (_purchasingCityModules.Count<_purchasingWindow._HallDataAsset.AlreadyUnlockCitysIDs.Count)
        {
            var _unlockCount = _purchasingWindow._HallDataAsset.AlreadyUnlockCitysIDs.Count;
            var _moduleCount = _purchasingCityModules.Count;
            // Cards map to unlocked ids by position, with card i created for
            // AlreadyUnlockCitysIDs[i]. For example, with 3 cards and 5 ids, cards are created for
            // positions 3 and 4.
            for (int i = _moduleCount; i < _unlockCount; i++)
            {
                int _id = _purchasingWindow._HallDataAsset.AlreadyUnlockCitysIDs[i];
                PurchasingCityModule _m = Instantiate(_PurchasingCityModule,transform,false);
                _purchasingCityModules.Add(_m);
                // A new card gets InitCity here and again in FlashModule during the same call.
                _purchasingCityModules[i].InitCity(_purchasingWindow, _purchasingData, _id);
            }
        }
        FlashModule();
    }

    public void InitPage(PurchasingWindow _window, PurchasingDataAsset _data)
    {
        _purchasingData = _data;
        _purchasingWindow = _window;
        _purchasingCityModules = _purchasingCityModules ?? new List<PurchasingCityModule>();
        FlashPage();
    }

    /// <summary>
    /// 刷新所有 城市状态的数据
    /// </summary>
    private void FlashModule()
    {
        for (int i = 0; i < _purchasingCityModules.Count; i++)
        {
            int _id = _purchasingCityModules[i]._cityID;
            _purchasingCityModules[i].InitCity(_purchasingWindow, _purchasingData, _id);
        }
    }

    public List<int> GetCompletedCity()
    {
        _AllcompleteModules.Clear();
        List<int> _list = new List<int>();
        for (int i = 0; i < _purchasingCityModules.Count; i++)
        {
            if(_purchasingCityModules[i].GetCityISCompletedCity())
            {
                _list.Add(_purchasingCityModules[i]._cityID);
                if(!_AllcompleteModules.Contains(_purchasingCityModules[i]))
                {
                    _AllcompleteModules.Add(_purchasingCityModules[i]);
                }
            }
        }
        return _list;
    }

    /// <summary>
    /// The city id is used directly as an index into the card list.
    /// </summary>
    public List<int> GetCompletedCitySingle(int _cityid)
    {
        _AllcompleteModules.Clear();
        List<int> _list = new List<int>();
        if (_purchasingCityModules[_cityid].GetCityISCompletedCity())
        {
            _list.Add(_cityid);
            _AllcompleteModules.Add(_purchasingCityModules[_cityid]);
        }
        return _list;
    }

    public void InitModuelState()
    {

    }

    public void CompletedCityModuel()
    {
        for (int i = 0; i < _AllcompleteModules.Count; i++)
        {
            _AllcompleteModules[i].ChangeState(PurchasingCityState.UnLock);
        }
        _AllcompleteModules.Clear();
    }
}
