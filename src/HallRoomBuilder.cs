using UnityEngine;

/// <summary>
/// Builds the hall's windows. Each window is made from its prefab on the first request, under the
/// normal window root or the scaled (adapted) one as the prefab's _isBuildNormalWindow says, and
/// is reused afterwards; a later request brings it to the front. Lives in the hall scene.
/// </summary>
public class HallRoomBuilder : MonoBehaviour
{
    public static HallRoomBuilder instance;

    [Header("窗口父节点")]
    public Transform _normalWindowRoot;  //普通窗口
    public Transform _adaptWindowRoot;   //缩小性适配窗口

    [Header("窗口预制体")]
    public GameObject _orderWindowPref;
    public GameObject _purchasingWindowPref;
    public GameObject _recruitmentWindowPref;
    public GameObject _wareHourseWindowPref;
    public GameObject _tipsWindowPref;
    public GameObject _tipsPopUpsWindowPref;
    public GameObject _levelChooseWindowPref;
    public GameObject _rewardWindowPref;
    public GameObject _dailySignInWindowPref;
    public GameObject _dailySignInWindowVipPref;

    private OrderWindow _orderWindow;
    private PurchasingWindow _purchasingWindow;
    private RecruitmentWindow_new _recruitmentWindow;
    private WareHourseWindow _wareHourseWindow;
    private TipsWindow _tipsWindow;
    private TipsPopUpsWindow _tipsPopUpsWindow;
    private LevelChooseWindow _levelChooseWindow;
    private GetRewardWindow _rewardWindow;
    private DailyGetWindow _dailySignInWindow;
    private DailyGetWindow_Vip _dailySignInWindowVip;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only an open request (true) brings the order window to the front; its own items and the
    /// order refresh behind an open tips window fetch it where it is.
    /// </summary>
    public OrderWindow GetOrderWindow(bool _isSetLast = false) => GetWindow(_orderWindowPref, ref _orderWindow, _isSetLast);

    public PurchasingWindow GetPurchasingWindow() => GetWindow(_purchasingWindowPref, ref _purchasingWindow);

    public RecruitmentWindow_new GetRecruitmentWindow() => GetWindow(_recruitmentWindowPref, ref _recruitmentWindow);

    public WareHourseWindow GetWareHourseWindow() => GetWindow(_wareHourseWindowPref, ref _wareHourseWindow);

    public TipsWindow GetTipsWindow() => GetWindow(_tipsWindowPref, ref _tipsWindow);

    public TipsPopUpsWindow GetTipsPopUpsWindow() => GetWindow(_tipsPopUpsWindowPref, ref _tipsPopUpsWindow);

    public LevelChooseWindow GetLevelChooseWindow() => GetWindow(_levelChooseWindowPref, ref _levelChooseWindow);

    public GetRewardWindow GetRewardWindow() => GetWindow(_rewardWindowPref, ref _rewardWindow);

    public DailyGetWindow GetDailySignInWindow() => GetWindow(_dailySignInWindowPref, ref _dailySignInWindow);

    public DailyGetWindow_Vip GetDailySignInWindow_Vip() => GetWindow(_dailySignInWindowVipPref, ref _dailySignInWindowVip);

    /// <summary>
    /// Makes the window on first use, else (when asked) moves it to the last sibling, which UI draws
    /// on top. A destroyed window compares equal to null, so it is made again.
    /// </summary>
    private T GetWindow<T>(GameObject _pref, ref T _window, bool _isSetLast = true) where T : HallWindowBase
    {
        if (_window == null)
        {
            T _prefWindow = _pref != null ? _pref.GetComponent<T>() : null;
            if (_prefWindow == null)
            {
                Debug.LogError($"{GetType()}: 没有{typeof(T).Name}的预制体");
                return null;
            }
            Transform _parent = _prefWindow._isBuildNormalWindow ? _normalWindowRoot : _adaptWindowRoot;
            _window = Instantiate(_prefWindow.gameObject, _parent, false).GetComponent<T>();
            // A stretched window fills its root: no offset, no size difference, authored scale.
            RectTransform _rect = _window.GetComponent<RectTransform>();
            if (_rect != null)
            {
                _rect.anchoredPosition3D = Vector3.zero;
                _rect.sizeDelta = Vector2.zero;
            }
            _window.transform.localScale = Vector3.one;
        }
        else if (_isSetLast)
        {
            _window.transform.SetAsLastSibling();
        }
        return _window;
    }
}
