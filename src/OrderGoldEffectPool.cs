/*
 * Moves gold effect items between an in-use list under _usingTrna and an idle list under
 * _unUsingTran. GetOneEffect takes the first idle item, or instantiates a new one when none is
 * idle, so the pool has no size cap. Items call Recycle on themselves when their flight ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderGoldEffectPool : MonoBehaviour
{
    //生成用的预制体
    public OrderGoldEffectItem _goldEffectObj;

    //正在使用的列表
    public List<OrderGoldEffectItem> _usingList;

    //未被使用的列表
    public List<OrderGoldEffectItem> _unUsingList;

    public Transform _usingTrna;

    public Transform _unUsingTran;

    //初始化列表
    private void Start()
    {
        _usingList = new List<OrderGoldEffectItem>();
        _unUsingList = new List<OrderGoldEffectItem>();
    }

    public OrderGoldEffectItem GetOneEffect()
    {
        if(_unUsingList.Count == 0)
        {
            // A newly built item is made inactive by its own Init rather than by Hide.
            return BuildOneEffect();
        }
        //使用
        var _noonEffect =  _unUsingList[0];
        _unUsingList.Remove(_noonEffect);
        _noonEffect.transform.SetParent(_usingTrna);
        _noonEffect.transform.localPosition =  Vector3.zero;
        _usingList.Add(_noonEffect);
        _noonEffect.Hide();
        return _noonEffect;
    }

    /// <summary>
    /// 回收效果
    /// </summary>
    /// <param name="_item"></param>
    public void Recycle(OrderGoldEffectItem _item)
    {
        // _item must currently be in _usingList, because its looked-up index is used directly.
        var index=_usingList.IndexOf(_item);
        var _temp=_usingList[index];
        _usingList.Remove(_item);
        _temp.transform.SetParent(_unUsingTran);
        _temp.transform.localPosition =  Vector3.zero;
        _unUsingList.Add(_temp);
        _temp.Hide();
        _temp._isOver=false;
    }

    //生成对象
    OrderGoldEffectItem BuildOneEffect()
    {
        var _effect =  GameObject.Instantiate(_goldEffectObj);
        _effect.Init(this);
        _effect.transform.SetParent(_usingTrna);
        _effect.transform.localPosition = Vector3.zero;
        _usingList.Add(_effect);

        return _effect;
    }
}
