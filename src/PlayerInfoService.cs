using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hall's player area: shows gold and stamina from PlayerDataAsset and changes them. A change
/// counts the shown value to the saved one. Stamina below ActualPhysicalStrengthCount (the natural
/// cap) comes back one point each PhysicalStrengthRestoreInterval seconds; the next point's time
/// stamp is saved, so the points that came back while away are added when the hall opens.
/// </summary>
public class PlayerInfoService : MonoBehaviour
{
    private const int GoldNotEnoughTipID = 20000; //金币不足
    private const int PSNotEnoughTipID = 20001;   //体力不足

    [Header("金币")]
    public Text _goldCount;          //金币显示
    public Transform _goldIcon;      //金币图标，飞行终点
    public Transform _goldFly;       //飞向金币图标的图片
    [HideInInspector]
    public int _curshowGoldCount;    //当前显示的金币

    [Header("体力")]
    public Text _psCount;            //体力显示
    public Transform _psIcon;        //体力图标，飞行终点
    public Transform _psFly;         //飞向体力图标的图片
    public Text _psTime;             //下一点体力的倒计时

    private int _curshowPSCount;
    private PlayerDataAsset _playerData;

    private Tween _goldTween;
    private Tween _psTween;
    private Tween _psTimeTween;
    private Tween _goldFlyTween;
    private Tween _psFlyTween;

    private int PSMaxCount => _playerData.ActualPhysicalStrengthCount;

    private void Awake()
    {
        // Set up in Awake so the shown gold text is ready before any hall window reads it.
        _playerData = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;
        HCUtils.Hide(_goldFly);
        HCUtils.Hide(_psFly);
        _curshowGoldCount = _playerData.GoldCount;
        _goldCount.text = _curshowGoldCount.ToString();
        _curshowPSCount = _playerData.PhysicalStrengthCount;
        _psCount.text = _curshowPSCount.ToString();
        CheckPSCooling();
    }

    private void OnDestroy()
    {
        KillBill();
    }

    #region 金币
    /// <summary>
    /// Adds _count gold (a negative count spends it) and counts the shown gold to the new value,
    /// calling _updateAction on each step so a window can copy _goldCount. A cost larger than the
    /// gold is refused: the callers check DetermineGoldsIsEnough first, which tells the player.
    /// </summary>
    public void ChangeGoldCount(int _count, Action _updateAction = null, bool _isPlayAudio = true)
    {
        if (_count < 0 && !_playerData.CheckGoldCountIsEnough(-_count))
        {
            Debug.Log($"{GetType()}: 金币不足，不扣除 {_count}");
            return;
        }
        _playerData.GoldCount += _count;
        if (_isPlayAudio)
        {
            Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
        }
        ShowGoldValue(_updateAction);
    }

    /// <summary>
    /// True when the gold covers the cost; otherwise the "not enough gold" tip and a flash of the
    /// gold count.
    /// </summary>
    public bool DetermineGoldsIsEnough(int _cost)
    {
        if (_playerData.CheckGoldCountIsEnough(_cost))
        {
            return true;
        }
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(GoldNotEnoughTipID);
        FlashCount(_goldCount.transform);
        return false;
    }

    /// <summary>
    /// For gold already added to the save: a coin flies from _sourcesPos to the gold icon, then the
    /// shown gold counts up to the saved value.
    /// </summary>
    public void FlashGoldValue(Vector3 _sourcesPos)
    {
        _goldFlyTween?.Kill();
        _goldFlyTween = Fly(_goldFly, _sourcesPos, _goldIcon, () =>
        {
            Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
            ShowGoldValue();
        });
    }

    private void ShowGoldValue(Action _updateAction = null)
    {
        _goldTween?.Kill();
        _goldTween = DOTween.To(() => _curshowGoldCount, xx => _curshowGoldCount = xx, _playerData.GoldCount, 0.5f)
            .OnUpdate(() =>
            {
                _goldCount.text = _curshowGoldCount.ToString();
                _updateAction?.Invoke();
            });
    }
    #endregion

    #region 体力
    /// <summary>
    /// Adds _count stamina (a negative count spends it) and counts the shown value. _outoftime is
    /// the seconds already gone toward the next point when this change starts the restore timer.
    /// Spending more than there is is refused (DeterminePhysicalStrengthIsEnough tells the player).
    /// </summary>
    public void ChangePhysicalStrengthCount(int _count, int _outoftime, bool _isPlayAudio)
    {
        if (_count < 0 && _playerData.PhysicalStrengthCount < -_count)
        {
            Debug.Log($"{GetType()}: 体力不足，不扣除 {_count}");
            return;
        }
        _playerData.PhysicalStrengthCount += _count;
        if (_isPlayAudio && _count > 0)
        {
            PlayPSAudio(_count);
        }
        ShowPSValue();
        CheckPSCooling(_outoftime);
    }

    /// <summary>
    /// 增加体力（带音效）
    /// </summary>
    public void AddPS(int _count)
    {
        ChangePhysicalStrengthCount(_count, 0, true);
    }

    /// <summary>
    /// True when the stamina covers the cost; otherwise the "not enough stamina" tip and a flash of
    /// the stamina count.
    /// </summary>
    public bool DeterminePhysicalStrengthIsEnough(int _cost)
    {
        if (_playerData.PhysicalStrengthCount >= _cost)
        {
            return true;
        }
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(PSNotEnoughTipID);
        FlashCount(_psCount.transform);
        return false;
    }

    /// <summary>
    /// For stamina already added to the save: an icon flies from _sourcesPos to the stamina icon,
    /// then the shown stamina counts up and the restore timer follows the new value.
    /// </summary>
    public void FlashPSVlaue(Vector3 _sourcesPos)
    {
        _psFlyTween?.Kill();
        _psFlyTween = Fly(_psFly, _sourcesPos, _psIcon, () =>
        {
            int _addCount = _playerData.PhysicalStrengthCount - _curshowPSCount;
            if (_addCount > 0)
            {
                PlayPSAudio(_addCount);
            }
            ShowPSValue();
            CheckPSCooling();
        });
    }

    private void ShowPSValue()
    {
        _psTween?.Kill();
        _psTween = DOTween.To(() => _curshowPSCount, xx => _curshowPSCount = xx, _playerData.PhysicalStrengthCount, 0.3f)
            .OnUpdate(() =>
            {
                _psCount.text = _curshowPSCount.ToString();
            });
    }

    //一点是短音效，多点是持续增加的长音效
    private void PlayPSAudio(int _addCount)
    {
        if (_addCount > 1)
        {
            Singleton<AudioSourceManager>.Instance.PlayPsLongAudioClip();
        }
        else
        {
            Singleton<AudioSourceManager>.Instance.PlayPsAudionClip();
        }
    }
    #endregion

    #region 体力恢复
    /// <summary>
    /// Starts, continues or stops the restore timer for the current stamina. At the cap it stops.
    /// Below it with no timer, the next point is due an interval (less _outoftime) from now. With a
    /// saved due time already past, the points due since then are added first.
    /// </summary>
    private void CheckPSCooling(int _outoftime = 0)
    {
        if (_playerData.PhysicalStrengthCount >= PSMaxCount)
        {
            ClosePSCooling();
            return;
        }
        // A countdown already running keeps its due time.
        if (_playerData.PhysicalStrengthIsCooling && _psTimeTween != null && _psTimeTween.IsPlaying())
        {
            return;
        }
        long _now = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
        int _interval = Math.Max(1, _playerData.PhysicalStrengthRestoreInterval);
        if (!_playerData.PhysicalStrengthIsCooling || _playerData.NextTimephysicalStrengthTimeStamp == -1)
        {
            _playerData.PhysicalStrengthIsCooling = true;
            _playerData.NextTimephysicalStrengthTimeStamp = _now + _interval - _outoftime;
        }
        else if (_playerData.NextTimephysicalStrengthTimeStamp <= _now)
        {
            // Offline: one point at the due time and one more each interval after it.
            long _over = _now - _playerData.NextTimephysicalStrengthTimeStamp;
            int _addCount = 1 + (int)(_over / _interval);
            _playerData.PhysicalStrengthCount = Math.Min(_playerData.PhysicalStrengthCount + _addCount, PSMaxCount);
            ShowPSValue();
            if (_playerData.PhysicalStrengthCount >= PSMaxCount)
            {
                ClosePSCooling();
                return;
            }
            _playerData.NextTimephysicalStrengthTimeStamp = _now + _interval - _over % _interval;
        }
        StartPSCountDown((int)Math.Max(0, _playerData.NextTimephysicalStrengthTimeStamp - _now));
    }

    private void StartPSCountDown(int _seconds)
    {
        _psTimeTween?.Kill();
        HCUtils.Show(_psTime);
        _psTime.text = Singleton<HallTimeService>.Instance.GetTimeForSencend_M(_seconds);
        _psTimeTween = DOTween.To(() => _seconds, xx => _seconds = xx, 0, _seconds)
            .SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                _psTime.text = Singleton<HallTimeService>.Instance.GetTimeForSencend_M(_seconds);
            })
            .OnComplete(RestoreOnePS);
    }

    /// <summary>
    /// The countdown ran out: one point comes back and the next one is timed from now.
    /// </summary>
    private void RestoreOnePS()
    {
        // Stamina written to the save directly (rewards) may already be at the cap.
        if (_playerData.PhysicalStrengthCount < PSMaxCount)
        {
            _playerData.PhysicalStrengthCount += 1;
            ShowPSValue();
        }
        if (_playerData.PhysicalStrengthCount >= PSMaxCount)
        {
            ClosePSCooling();
            return;
        }
        int _interval = Math.Max(1, _playerData.PhysicalStrengthRestoreInterval);
        _playerData.NextTimephysicalStrengthTimeStamp = Singleton<HallTimeService>.Instance.GetCurTimeStamp() + _interval;
        StartPSCountDown(_interval);
    }

    private void ClosePSCooling()
    {
        _psTimeTween?.Kill();
        _playerData.PhysicalStrengthIsCooling = false;
        _playerData.NextTimephysicalStrengthTimeStamp = -1;
        HCUtils.Hide(_psTime);
    }
    #endregion

    #region 表现
    /// <summary>
    /// 停止所有数值动画
    /// </summary>
    public void KillBill()
    {
        _goldTween?.Kill();
        _psTween?.Kill();
        _psTimeTween?.Kill();
        _goldFlyTween?.Kill();
        _psFlyTween?.Kill();
    }

    //图片从来源位置飞到图标，到达后隐藏
    private Tween Fly(Transform _fly, Vector3 _from, Transform _to, Action _onArrive)
    {
        HCUtils.Show(_fly);
        _fly.position = _from;
        return _fly.DOMove(_to.position, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            HCUtils.Hide(_fly);
            _onArrive();
        });
    }

    //数值放大一下再复原，提示玩家
    private void FlashCount(Transform _tran)
    {
        _tran.DOKill();
        _tran.localScale = Vector3.one;
        _tran.DOScale(1.3f, 0.15f).SetLoops(2, LoopType.Yoyo);
    }
    #endregion
}
