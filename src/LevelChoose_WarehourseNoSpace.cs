/*
 * Tip window that stands between the caller and an enter callback, with a toggle to stop showing
 * it for the current day. Init caches the hall and warehouse data and clears a toggle choice made
 * on an earlier date. It then either opens the window or, if the choice still holds, runs the
 * callback at once. Confirm runs the callback; the other button closes this window and opens the
 * warehouse window. Listeners are added in CaptureWindow and removed in ReleaseWindow, which also
 * drops the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelChoose_WarehourseNoSpace : HallWindowBase
{
    private WareHourseDataAsset _wareHourseDataAsset;
    private HallDataAsset _hallDataAsset;

    //回调
    private Action _enertAction;
    //组件
    public Toggle _selectToggle;
    [Header("按钮")]
    public Button _buttonComfirm;
    public Button _buttonGotoLevel;


    private void Btn_EnterRoom()
    {
        _enertAction?.Invoke();
    }

    private void Btn_GotoLevle()
    {
        // On this path the enter callback is not run; the window closes first and then the
        // warehouse window opens.
        CloseWindow();
        HallRoomBuilder.instance.GetWareHourseWindow().BtnCLick_OpenWindow();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _selectToggle.onValueChanged?.AddListener(OnToogleValueChage);
        _buttonComfirm.onClick?.AddListener(Btn_EnterRoom);
        _buttonGotoLevel.onClick?.AddListener(Btn_GotoLevle);
    }

    public void Init(Action _action)
    {
        // ?? keeps the references cached by the first Init instead of fetching them again.
        _hallDataAsset = _hallDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _wareHourseDataAsset = _wareHourseDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        _enertAction = _action;

        // Example: toggle ticked yesterday, so the stamp's date differs from today, both fields
        // reset, and the window opens again. If it was ticked today, the window is skipped.
        if (CheckNotToday(_hallDataAsset.NoSHowWareStamp))
        {
            FlashData();
        }

        if (_hallDataAsset.IsChooseNoShowWareHourseTip==false)
        {
            OpenWindow();
            return;
        }

        // When the window is skipped, the callback runs directly, so the caller continues without
        // waiting for a button.
        _enertAction?.Invoke();
    }


    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        _selectToggle.onValueChanged.RemoveAllListeners();
        _enertAction = null;
        _buttonComfirm.onClick?.RemoveAllListeners();
        _buttonGotoLevel.onClick?.RemoveAllListeners();
    }

    private void OnToogleValueChage(bool _isopen)
    {
        if (_isopen)
        {
            _hallDataAsset.IsChooseNoShowWareHourseTip = true;
            // The stamp records when the choice was made; CheckNotToday later compares its date
            // with today's.
            _hallDataAsset.NoSHowWareStamp = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
        }
        else
        {
            _hallDataAsset.IsChooseNoShowWareHourseTip = false;
            // -1 marks that no choice was made; CheckNotToday returns false for it, so nothing is
            // reset.
            _hallDataAsset.NoSHowWareStamp = -1;
        }
    }

    private bool CheckNotToday(long _timeStamp)
    {
        if (_hallDataAsset.NoSHowWareStamp == -1)
        {
            Debug.Log("没有第一次的信息");

            return false;
        }

        // Only calendar dates are compared: the stored stamp converted by HallTimeService against
        // DateTime.Now's date. The choice therefore lapses once the date changes.
        DateTime _dateTimeNow = Singleton<HallTimeService>.Instance.ConvertLong2Datetime(_timeStamp);
        _dateTimeNow = _dateTimeNow.Date;
        if (!_dateTimeNow.Equals(DateTime.Now.Date))
            return true;

        return false;
    }

    private void FlashData()
    {
        _hallDataAsset.IsChooseNoShowWareHourseTip = false;
        _hallDataAsset.NoSHowWareStamp = -1;
    }
}
