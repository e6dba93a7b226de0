/*
 * Sizes and scrolls the level-select scroll view. ChooseScrollViewInit loads hall data and
 * configs, hooks the scroll listener, sizes the content and lays out its children, then tweens to
 * the city currently entered. Every scroll change moves a background and toggles the cloud
 * animation. The service calls back here to position cities or refresh unlock buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 玩法选关界面滚动条帮助脚本
/// </summary>
public class ChooseLevelSvrollViewHelper : MonoBehaviour
{
    public ScrollRect _ScrollRect;

    [Header("间隔")]
    public int _spadding;

    [Header("每个物品高度")]
    public int _levelModuleheight;

    [Header("初始间隔")]
    public int _startSpadding;

    [HideInInspector]
    public HallDataAsset _HallData;
    MapCFGDataAsset _mapCfg;
    CityCFGDataAsset _cityCfgDataAsset;
    public ItemAni _cloudAni;
    public Transform _smoothBg;

    [Header("Canvas")]
    public RectTransform _canvasRactrna;

    public ChooseLevelsService _Choose;

    #region 定位城市
    /// <summary>
    /// 
    /// 当玩家解锁一个新的城市时，调用此方法定位到当前解锁城市
    /// </summary>
    public void FlashScrollViewVlaue()
    {
        this.Positioning(this._HallData.GetCurOrderLevelID());
    }

    /// <summary>
    /// 
    /// 根据城市参数来定位城市位置
    /// </summary>
    /// <param name="_cityID">城市次序ID</param>
    public void PositionFingerCity(int _cityID)
    {
        // Valid IDs run from 0 up to and including the current order level ID; anything else is
        // logged and ignored.
        if (_cityID < 0 || _cityID > this._HallData.GetCurOrderLevelID())
        {
            Debug.LogError(string.Format("定位城市ID--->{0} 有误!", _cityID));
            return;
        }
        this.Positioning(_cityID);
    }
    #endregion

    void Start()
    {
        
    }
    private int _tempCount;
    public void ChooseScrollViewInit()
    {
        this._HallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        this._mapCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        this._cityCfgDataAsset = MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        this._ScrollRect.onValueChanged.AddListener(this.FlashScrollView);
        this.Init();
        this.Positioning(this._HallData.CurEnterCityID);
    }

    private void FlashScrollView(Vector2 _vector2)
    {
        if (this._HallData.GetAllUnlockCityCount()>=0)
        {
            // Background y follows the normalized scroll: −300 at the bottom (0) up to −200 at the
            // top (1).
            this._smoothBg.transform.localPosition = new Vector3(0, -300+this._ScrollRect.normalizedPosition.y*100, 0);
            // Clouds show only near the top of the list, with normalized y between 0.85 and 1.
            if (this._ScrollRect.normalizedPosition.y <=1 && this._ScrollRect.normalizedPosition.y >=0.85f)
            {
                this._cloudAni.PlayShow(null);
            }
            else
            {
                this._cloudAni.PlayBack(null);
            }
        }
        else
        {
            this._cloudAni.PlayBack(null);
        }
    }

    /// <summary>
    /// 
    /// 刷新滚动条大小
    /// </summary>
    public void Init()
    {

        int _count = this._cityCfgDataAsset.LockCount;

        // _count starts equal to LockCount, so this adds one slot whenever isBuildBuildingFlag is
        // set.
        if (_count >= this._cityCfgDataAsset.LockCount)
        {
            _count = _count + (this._Choose.isBuildBuildingFlag?1:0);
        }

        // One extra row is reserved while unlocked cities do not exceed LockCount. Example:
        // LockCount 5 with the flag gives 6, and 3 unlocked adds 1, so with height 300, gap 20 and
        // start 40 the height is 7 × (300 + 20) + 40 = 2280.
        this._ScrollRect.content.sizeDelta = new Vector2(0, ((_count + (this._HallData.GetAllUnlockCityCount() > this._cityCfgDataAsset.LockCount ? 0 : 1)) * (_levelModuleheight + _spadding) + this._startSpadding));
        this.FlashCityObjPos();
        this._cloudAni.Bron();
    }

    public void FlashContentSize()
    {
        this._Choose.FlashCityUnlockButton();
    }

    private void FlashCityObjPos()
    {
        for (int i = 0; i < this._ScrollRect.content.transform.childCount; i++)
        {
            // Child i sits at startSpadding + i × (gap + height), so rows stack upward in child
            // order, matching the content height set in Init.
            this._ScrollRect.content.transform.GetChild(i).localPosition = new Vector3(0, _startSpadding + i * (_spadding + _levelModuleheight), 0);
        }
    }

    private void Positioning(int _curcityID)
    {
        // −1 snaps to the origin and fires onValueChanged by hand, so the background and clouds
        // update without a scroll event.
        if (_curcityID==-1)
        {
            this._ScrollRect.content.anchoredPosition3D = Vector3.zero;
            this._ScrollRect.onValueChanged.Invoke(Vector2.zero);
            return;
        }
        // Example: start padding 50, ID 3, canvas height 1920 and module y 1400 give −(50 + 2 +
        // |960 − 1400|) = −492.
        float _endY = -(_startSpadding + (_curcityID > 0 ? _curcityID - 1 : _curcityID * _spadding) + Mathf.Abs(this._canvasRactrna.sizeDelta.y / 2 - this._Choose.GetLevelMoudleServices[_curcityID].transform.localPosition.y));
        // City 0 snaps to the origin with no tween.
        if (_curcityID==0)
        {
            _endY = 0;
            this._ScrollRect.content.anchoredPosition3D = Vector3.zero;
            return;
        }
        // Tweens the content's anchored position to the target over 0.6 s.
        DOTween.To(() => {
            return this._ScrollRect.content.anchoredPosition3D;
        }, (xx) => {
            this._ScrollRect.content.anchoredPosition3D = xx;
        },new Vector3(0,_endY,0),0.6f);
    }
}
