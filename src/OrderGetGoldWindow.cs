/*
 * A reward window that offers a normal or a doubled gold payout; it is shown through Init and
 * closed after a choice. The doubled option is free the first time, tracked by FirstDoubleGoldFree
 * in the order save data. After that it needs a completed ad. The payouts themselves are the two
 * callbacks carried by OrderGetGoldWindowItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OrderGetGoldWindow : HallWindowBase
{
    public Text _normalGoldValue,_doubleGoldVlaue;

    public Button _normalButton;
    public Button _doubleButton;
    public GameObject _adTvImage;
    public Text _ordercountText;

    OrderGetGoldWindowItem _tempData;
    OrderDataAsset _orderDataAsset;

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _normalButton.onClick.AddListener(Btn_CLickNormal);
        _doubleButton.onClick.AddListener(Btn_CLickDouble);
    }
    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _normalButton.onClick.RemoveAllListeners();
        _doubleButton.onClick.RemoveAllListeners();
        _tempData = null;
    }


    void FlashData(OrderGetGoldWindowItem _data)
    {
        _tempData =  _data;
        _normalGoldValue.text = _data._value1;
        _doubleGoldVlaue.text = _data._value2;
    }

    public void SetFont( Font font ) => _normalGoldValue.font =  _doubleGoldVlaue.font= _ordercountText.font= font;


    public void Init(OrderGetGoldWindowItem _data,OrderDataAsset _dataAsset,int _ordercount)
    {
        _orderDataAsset =  _dataAsset;
        _adTvImage.SetActive(!_orderDataAsset.FirstDoubleGoldFree);
        FlashData(_data);
        var tuple=MonoSingleton<CFGMananger>.Instance.GetDynamicText(30014,30015);
        _ordercountText.font = tuple.Item2;
        // Wraps the order count in the two configured texts. For example, texts "A" and "B" with
        // count 5 give "A5B".
        _ordercountText.text =string.Format("{0}{1}{2}",tuple.Item1[0],_ordercount,tuple.Item1[1]);
        OpenWindow();
    }

    void Btn_CLickNormal()
    {
        _tempData._Action1?.Invoke();
        CloseWindow();

    }
    void Btn_CLickDouble()
    {
        if(_orderDataAsset.FirstDoubleGoldFree)
        {
            // The flag is cleared before paying, so only this one doubled claim is free.
            _orderDataAsset.FirstDoubleGoldFree =false;
            _tempData._Action2?.Invoke();
            CloseWindow();
            return;
        }
        Enter_AD();
    }
    void Enter_AD()
    {

        // 广告调起
        MonoSingleton<ADMgr>.Instance.PlayAD(IsCompleted, 0, 0);
    }
    /// <summary>
    /// When the ad reports false, nothing is paid and the window stays open.
    /// </summary>
    void IsCompleted(bool _f)
    {
        if (_f)
        {
            _tempData._Action2?.Invoke();
            CloseWindow();
        }
    }

}
/// <summary>
/// 获得金币界面数据类
/// </summary>
public class OrderGetGoldWindowItem
{
    /// <summary>
    /// Text shown for the normal payout; _value2 is shown for the doubled one.
    /// </summary>
    public string _value1;
    public string _value2;


    /// <summary>
    /// Run by the normal button; _Action2 runs for the free or ad-paid doubled claim.
    /// </summary>
    public System.Action _Action1;
    public System.Action _Action2;
    public OrderGetGoldWindowItem(string value1,string value2,System.Action action1,System.Action action2)
    {
        _value1 = value1;
        _value2 = value2;
        this._Action1 =  action1;
        this._Action2 =  action2;

    }
}
