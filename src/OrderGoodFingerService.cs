/*
 * Tracks a per-level count of good-finger hits stored in the order save data, shows it as a ratio
 * and a fill bar, and levels it up against a config table. Each TriggerUpgrad roll picks from a
 * two-entry weight list built from the config probability, and only a pick of index 0 adds a hit.
 * When the hits reach the next level's requirement, that level's order bonus goes to the
 * OrderWindow and the level rises. Init must run first, since it loads the save data, config and
 * window used everywhere else.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 奇妙图片管理器
/// </summary>
public class OrderGoodFingerService : MonoBehaviour
{
    //UI对象
    public Image _slider;
    public Text _ratio;
    public Button _clickFingerButton;
    public OrderGoodFingerAni _goodFingerAni;

    //是否滑动
    bool _isClickFinger;
    bool _isShowFingerInfo;
    List<float> _problitys ;
    OrderDataAsset _OrderDataAsset;
    OrderWindow _orderWindow;
    GoodFingerCFGDataAsset _fingerCfgDataAsset;
    GoodFingerAddType _addType;

    public void Init(OrderWindow _order)
    {
        _clickFingerButton.onClick?.RemoveAllListeners();
        _clickFingerButton.onClick?.AddListener(Btn_CLickFinger);
        // The ?? keeps the save data loaded by the first Init on later calls.
        _OrderDataAsset = _OrderDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.OrderDataAsset;
        _fingerCfgDataAsset = MonoSingleton<CFGMananger>.Instance.GetGameCFG<GoodFingerCFGDataAsset>();
        ProblityListInit();
        _orderWindow = _order;
        FlashData();
        _isClickFinger =  true;
        _isShowFingerInfo =  false;
    }

    void ProblityListInit()
    {
        _problitys = _problitys ?? new List<float>();
        _problitys.Clear();
        _problitys.Add(_fingerCfgDataAsset._goodFingerProbability);
        // Index 0 holds the hit weight and index 1 its complement, for example 0.3 and 0.7.
        _problitys.Add(1- _fingerCfgDataAsset._goodFingerProbability);
        _addType = _fingerCfgDataAsset._goodFingerAddType;
    }
    void Btn_CLickFinger()
    {
        Debug.Log("点击");
        // _isClickFinger stays false while the info animation runs, so taps during it are ignored.
        // The second PlayShow callback marks the info as hidden again.
        if(_isClickFinger)
        {
            if(!_isShowFingerInfo)
            {
                _isClickFinger =  false;
                _goodFingerAni.PlayShow(()=> {
                    _isClickFinger =  true;
                    _isShowFingerInfo =  true;
                },()=> {
                    _isShowFingerInfo =  false;
                    _isClickFinger =  true;
                });
                return;
            }
            _isClickFinger =  false;
            _goodFingerAni.PlayBack(()=> {
                _isShowFingerInfo =  false;
                _isClickFinger =  true;
            });
        }
    }

    //刷新数据
    void FlashData()
    {
        var curLevle=_OrderDataAsset.GETCurFingerCountLevle;
        var curgetCount=_OrderDataAsset.CurGetGoodFingerCount;
        if(!CheckCurLevleIsFull())
        {
            // Below max level, the target is the next level's count. For example, 3 hits against a
            // _fingerCfgs[1] count of 10 shows those two values and fills the bar to 0.3.
            _ratio.text=HCUtils.ConventUnits_K_1(curgetCount) +"/"+ HCUtils.ConventUnits_K_1(_fingerCfgDataAsset._fingerCfgs[curLevle+1]._goodFingerCount);
            _slider.DOFillAmount((float)curgetCount/(float)_fingerCfgDataAsset._fingerCfgs[curLevle+1]._goodFingerCount,0.3f);            
        }
        else
        {
            // At max level, both sides show the top level's count, and the fill is that count over
            // itself.
            _ratio.text=HCUtils.ConventUnits_K_1(_fingerCfgDataAsset._fingerCfgs[curLevle]._goodFingerCount) +"/"+ HCUtils.ConventUnits_K_1(_fingerCfgDataAsset._fingerCfgs[curLevle]._goodFingerCount);
            _slider.DOFillAmount((float)_fingerCfgDataAsset._fingerCfgs[curLevle]._goodFingerCount/(float)_fingerCfgDataAsset._fingerCfgs[curLevle]._goodFingerCount,0.3f);            
        }

        
    }
        
    /// <summary>
    /// 检查当前级别是否已满
    /// </summary>
    bool CheckCurLevleIsFull()
    {
        // The last table index is the max level. For example, with 5 entries the levels run 0 to
        // 4, and 4 counts as full.
        return _OrderDataAsset.GETCurFingerCountLevle >=  _fingerCfgDataAsset._fingerCfgs.Count-1;
    }

    //升级
    public void TriggerUpgrad(int _count)
    {
        if(CheckCurLevleIsFull())
        {
            return;
        }
        for(int i =0;i<_count;i++)
        {
            AddOneGoodFinger();
        }

        FlashData();
        // At most one level is gained per call, even if the hits also cover a later threshold.
        if(BoolIsFingerCountFull())
        {
            // The bonus is read from level + 1, so it must be taken before UpgradeGoodFingerLevle
            // raises the level.
            AddOneOrderCount(GetCurLevelAddCount());
            UpgradeGoodFingerLevle();
        }
    }

    /// <summary>
    /// 获得当前的加成数量
    /// </summary>
    int GetCurLevelAddCount()
    {
        var curlevle=_OrderDataAsset.GETCurFingerCountLevle;
        return _fingerCfgDataAsset._fingerCfgs[curlevle+1]._addOrderCount;
    }

    //刷新奇妙图片的值

    void FlashGoodFingerCount()
    {
        switch (_addType)
        {
            //保留
            case GoodFingerAddType.Accumulate:
                break;
            //不保留
            case GoodFingerAddType.Total:
                // In Total mode the count restarts at zero on every level-up. In Accumulate mode the
                // count carries over.
                _OrderDataAsset.CurGetGoodFingerCount = 0;
                break;
            default:
                break;
        }
    }
    bool BoolIsFingerCountFull()
     {
         var curlevle=_OrderDataAsset.GETCurFingerCountLevle;
         var getcount=_OrderDataAsset.CurGetGoodFingerCount;
         return (_OrderDataAsset.CurGetGoodFingerCount >= _fingerCfgDataAsset._fingerCfgs[curlevle+1]._goodFingerCount);
     }

     //检验
     void UpgradeGoodFingerLevle()
     {
         FlashGoodFingerCount();

         // This is called only after TriggerUpgrad's max-level check, so here the level rises by
         // one. The else branch only clamps it to the top index.
         if (_OrderDataAsset.GETCurFingerCountLevle <_fingerCfgDataAsset._fingerCfgs.Count-1)
         {
             _OrderDataAsset.GETCurFingerCountLevle ++;
             MonoSingleton<StatisticsMgr>.Instance.SetEvent( "dd_dzdj", _OrderDataAsset.GETCurFingerCountLevle.ToString() );

         }
         else
         {
             _OrderDataAsset.GETCurFingerCountLevle =  _fingerCfgDataAsset._fingerCfgs.Count-1;

         }

           FlashData();
     }
    /// <summary>
    /// 增加一个奇妙值
    /// </summary>
    void AddOneGoodFinger()
    {
        var _select =  ExpandCommon.RadomForProbability(_problitys);
        switch (_select)
        {
            case 0:
                _goodFingerAni.PlayPraiseAni();
                _OrderDataAsset.CurGetGoodFingerCount ++;
                break;
            default:
                return;



        }
    }

    /// <summary>
    /// 增加订单数量
    /// </summary>
    void AddOneOrderCount(int _count)
    {
        //获得一个订单
        _orderWindow.SatrtAddOrder(_count);
    }


    /// <summary>
    /// 获得奇妙图片的满级时的总订单数[用于初始化]
    /// </summary>
    public int GetGoodFingerFullOrderCount()
    {
        var curLevel=_OrderDataAsset.GETCurFingerCountLevle;
        var count=0;
        // Sums _addOrderCount over levels 0 through the current level and adds 10. For example,
        // level 2 with bonuses 0, 3 and 5 gives 18.
        for (int i = 0; i < curLevel+1; i++)
        {
            count+=_fingerCfgDataAsset._fingerCfgs[i]._addOrderCount;
        }
        return count+10;
    }
}
