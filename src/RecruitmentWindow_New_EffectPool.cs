/*
 * Keeps a set number of effect instances under an idle parent, hidden at zero scale, and lends
 * them out for one flight animation each. PoolInit must run first, since it creates both
 * collections and fills the idle stack. GetOneEffect takes an item through Get, resets it and
 * starts its animation. When the animation ends, the caller's action runs, then PutOneEffect
 * returns whichever item is at the front of the in-use queue. When no idle item is left, the
 * oldest running effect is cut short and reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 特效对象池
/// </summary>
public class RecruitmentWindow_New_EffectPool : MonoBehaviour
{
    public RecruitmentWindow_New_PoolItem _effect;

    public Transform _useTransform;

    public Transform _unUseTrnasform;

    /// <summary>
    /// Holds in-use items in the order they were handed out, so the front is always the oldest.
    /// </summary>
    Queue<RecruitmentWindow_New_PoolItem> _useQueue;

    Stack<RecruitmentWindow_New_PoolItem> _unUseStack;

    /// <summary>
    /// 对象池的最大数量
    /// </summary>
    public int _maxPoolCount;

    public void PoolInit()
    {
        if (_useQueue == null)
            _useQueue = new Queue<RecruitmentWindow_New_PoolItem>();
        if (_unUseStack == null)
            _unUseStack = new Stack<RecruitmentWindow_New_PoolItem>();

        // If the stack already holds enough items, they are only moved back and hidden. Otherwise
        // the stack is emptied and refilled with _maxPoolCount new copies of _effect.
        if (_unUseStack.Count >= _maxPoolCount)
        {
            foreach (var item in _unUseStack)
            {
                item.transform.SetParent(_unUseTrnasform);
                item.transform.localScale = Vector3.zero;
            }
        }
        else
        {
            _unUseStack.Clear();
            for (int i = 0; i < _maxPoolCount; i++)
            {
                RecruitmentWindow_New_PoolItem effect = Instantiate(_effect, _unUseTrnasform);
                effect.transform.localScale = Vector3.zero;
                _unUseStack.Push(effect);
            }
        }
    }

    /// <summary>
    /// 获取一个特效
    /// </summary>
    /// <param name="_startPos"></param>
    /// <param name="_overPos"></param>
    public void GetOneEffect(Vector3 _startPos, Vector3 _overPos,Action _overAction)
    {
        // A random integer offset bends each flight through its own waypoint before it reaches
        // _overPos.
        Vector3 _middlePos = _startPos + new Vector3(UnityEngine.Random.Range(0, 100), UnityEngine.Random.Range(0, -100));
        var effect = Get();
        effect.Init(_startPos);
        // The caller's action runs before the item goes back to the pool.
        effect.StartAni(_middlePos, _overPos, ()=> {
            _overAction?.Invoke();
            PutOneEffect();
        });
        Debug.Log("未使用" + _unUseStack.Count + "已使用" + _useQueue.Count);
    }

    RecruitmentWindow_New_PoolItem Get()
    {
        if (_unUseStack.Count > 0)
        {
            var obj = _unUseStack.Pop();
            obj.transform.SetParent(_useTransform);
            obj.transform.localScale = Vector3.zero;
            _useQueue.Enqueue(obj);
            return obj;
        }
        else
        {//没有可用的了，要把最前面的回收一个
            // Reuses the oldest running effect. For example, with _maxPoolCount 3 and four quick
            // calls, the fourth call stops the first flight and moves that item to the back of the
            // queue.
            var obj = _useQueue.Dequeue();
            obj.OverAni();
            obj.transform.SetParent(_useTransform);
            obj.transform.localScale = Vector3.zero;
            _useQueue.Enqueue(obj);
            return obj;
        }
    }

    void PutOneEffect()
    {
        var obj = _useQueue.Dequeue();
        _unUseStack.Push(obj);
        // The item is already hidden, but OverAni still kills any tween and resets alpha and the
        // label.
        obj.OverAni();
        obj.transform.SetParent(_unUseTrnasform);
        obj.transform.localScale = Vector3.zero;
        Debug.Log("未使用" + _unUseStack.Count + "已使用" + _useQueue.Count);
    }

}
