/*
 * Runs a timed incentive-game round, keeping its deadline and praise count in the order save data,
 * and shows its progress in a toggled flag panel. FlashGameData_StartGame starts the round on
 * first use, refreshes the display, and ends the round once the count reaches _allPraiseCount.
 * Otherwise a countdown tween ends the round at the saved deadline. Ending clears the started
 * flag, the deadline and the count, and Init resumes the countdown of a round already started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OrderGotoGameService : MonoBehaviour
{
    public OrderGotoGameFlagAni _gotoGameAni;
    public Button _clickButton;
    [Header("数据")]
    public Text _timeVlaue;
    public Text _sliderRotio;
    public Image _sliderVlaue;

    [Header("游戏刷新阈值")]
    public int _flashGameTime;

    public int _allPraiseCount;

    [Header("进入激励游戏面板")]
    public OrderGoToGameWindow  _orderGoToGameWindow;


    bool _isShow;
    bool _isCanClick;
    OrderDataAsset _orderDataAsset;

    Tweener _timetween;

    public void Init()
    {
        // Later Init calls reuse the save data cached by the first call.
        _orderDataAsset = _orderDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        _gotoGameAni.Bron();

        //			游戏开始状态
        if (_orderDataAsset.GameIsStart)
        {
            CheckTimeCooling();
        }
        
        _clickButton.onClick?.RemoveAllListeners();
        _clickButton.onClick?.AddListener(Btn_Click);
        _isShow=false;
        _isCanClick=true;

            _timeVlaue.text = "00:00";
            _sliderVlaue.DOFillAmount(0, 0.3f);
    }

    void Btn_Click()
    {
        if(_isCanClick)
        {
            Debug.Log("点击");

            // Uses the same tap lock as the finger panel. The count is refreshed before opening,
            // and the second PlayShow callback resets the state after the automatic close.
            if(!_isShow)
            {
                _isCanClick=false;
                FLashData();
                _gotoGameAni.PlayShow(()=> {
                    _isCanClick=true;
                    _isShow=true;
                },()=> {
                    _isShow = false;
                    _isCanClick =  true;
                });

                return;
            }
            _isCanClick=false;
            _gotoGameAni.PlayBack(()=> {
                _isShow=false;
                _isCanClick=true;
            });
        }
    }


    void FLashData()
    {
        var _curLikeCount=_orderDataAsset.CurGetGoodCount;
        _sliderRotio.text = _curLikeCount+"/"+_allPraiseCount;
        _sliderVlaue.DOFillAmount((float)_curLikeCount/(float)_allPraiseCount, 0.3f);
    }

    void CheckTimeCooling()
    {
        Checktime(out var _curTimeStamp, out var _pointTimeStamp);

        // If the deadline has already passed, for example when the panel is reopened after it
        // expired, the round ends at once. Otherwise a linear tween runs from the remaining
        // seconds down to 0, lasting that many seconds, and ends the round when it completes.
        if (_pointTimeStamp > _curTimeStamp)
        {
            //开始冷却
            var timespan= Singleton<HallTimeService>.Instance.GetTwoTimestampTime(_curTimeStamp, _pointTimeStamp);
            var time = (int)timespan.TotalSeconds;
            _timetween = DOTween.To(() => time, xx => time = xx, 0, time).SetEase(Ease.Linear).OnUpdate(() =>
            {


            }).OnComplete(() =>
            {
                FlashGameData_Over();


            });


        }
        else
        {
            //时间节点已结束删除
            FlashGameData_Over();

        }

    }

    int Checktime(out long _curtimestamp, out long _pointtimestamp)
    {
        var timer = _flashGameTime;

        _curtimestamp = Singleton<HallTimeService>.Instance.GetCurTimeStamp();
        //时间戳默认初始化[为-1]
        if (_orderDataAsset.IncentiveGameTimeStamp == -1)
        {
            _orderDataAsset.IncentiveGameTimeStamp =  _curtimestamp + timer;
        }
        _pointtimestamp = _orderDataAsset.IncentiveGameTimeStamp;
        return timer;
    }

    public void FlashGameData_Over()
    {
        _timetween?.Kill();
        _orderDataAsset.GameIsStart = false;
        // Resetting to -1 lets the next started round get a fresh deadline.
        _orderDataAsset.IncentiveGameTimeStamp = -1;
        _orderDataAsset.CurGetGoodCount = 0;

        _timeVlaue.text = "00:00";
        _sliderVlaue.DOFillAmount(0, 0.3f);

    }

    public void FlashGameData_StartGame()
    {
        if (!_orderDataAsset.GameIsStart)
        {
            _orderDataAsset.GameIsStart = true;
            CheckTimeCooling();
        }
        // This does not change CurGetGoodCount; it only displays and checks the stored value.
        FLashData(); PlatGetPariseAni();
        if(_orderDataAsset.CurGetGoodCount >= _allPraiseCount)
        {

            Debug.Log("足够");
            FlashGameData_Over();
        }
    }

    public bool CheckCountIsFull()
    {
        // True while CurGetGoodCount is still below _allPraiseCount, and false once it reaches it.
        return _orderDataAsset.CurGetGoodCount<_allPraiseCount;
    }

    public void PlatGetPariseAni()
    {
         _gotoGameAni.PlayPraiseAni();
    }
}
