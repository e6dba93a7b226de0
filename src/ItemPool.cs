/*
 * Keeps a capped pool of prefab instances under this object's first child, and shows one at a
 * given position with caller strings. Get reuses an idle queued instance, or builds a new one
 * while fewer than MAXCOUNT exist. Otherwise it takes back the most recently added busy instance
 * and reuses it after that instance's hide animation. Each shown item plays its show animation,
 * then its hide animation, and then returns to the idle queue. The collections are created in
 * Start, so Get must not run before Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class ItemPool : MonoBehaviour
{
    [Header("池子预制体")]
    public GameObject _timemodule;

    [Header("池子最大容量")]
    public int MAXCOUNT;

    Transform _timeTran;

    //存储时间池
    Queue<GameObject> _timePoolNotUse;

    //停留时间池
    List<GameObject>  _timePoolUsing;

    private void Awake()
    {
        // Every instance built here is parented to this first child, so the child must exist when
        // Awake runs.
        _timeTran = transform.GetChild(0).transform;
    }

    private void Start()
    {
        InitTimePool();
    }
    void InitTimePool()
    {
        _timePoolNotUse = new Queue<GameObject>();
        _timePoolUsing = new List<GameObject>();
    }
	#region//------------------------------------对象池作用方法--------------------------------

	public void Get(Vector3 _pos ,params string[] _strings)
	{
        Debug.Log("GetPos" + _pos);
        GetOneTimeMoudle(_pos, _strings);
	}


	void GetOneTimeMoudle(Vector3 _pos,params string[] _strings)
    {
        if (_timePoolNotUse.Count > 0)
        {
            //出
            ExitPool( _pos, null, _strings);
        }

        else if (_timePoolNotUse.Count + _timePoolUsing.Count < MAXCOUNT)
        {
            // This is reached only when the idle queue is empty and fewer than MAXCOUNT instances
            // exist. For example, with MAXCOUNT 3 and two in use, a third instance is built.
            var _g = GameObject.Instantiate(_timemodule, _timeTran);

            _timePoolUsing.Add(_g);

            _g.GetComponent<IPoolItem>().InitItem(_strings);

            ExitPoolAni(_pos ,_g.transform,()=> { if (_timePoolUsing.Remove(_g)) _timePoolNotUse.Enqueue(_g); });

        }
        else
        {
            // All MAXCOUNT instances are busy. The last one in the using list is hidden early, and
            // once it is back in the queue, the queue's front item is shown with the new strings.
            // If nothing is in use, which needs MAXCOUNT of zero or less, InPool does nothing and
            // the request is dropped.
            InPool(() => {ExitPool( _pos, null, _strings)  ;});
        }
    }

	void InPool( Action action1 = null)
    {
        if (_timePoolUsing.Count > 0)
        {

            // This item is removed from _timePoolUsing here, so its own show callback does not
            // queue it again.
            var _g = _timePoolUsing[_timePoolUsing.Count - 1];
            _timePoolUsing.Remove(_g);

            InPoolAni(_g.transform, () =>
            {
                _timePoolNotUse.Enqueue(_g);
                if (action1 != null)
                {
                    action1.Invoke();
                }

            });
        }
    }

	void ExitPool( Vector3 _pos, Action action2 = null, params string[] _infoArr )
    {
        if (_timePoolNotUse.Count > 0)
        {
            var _g = _timePoolNotUse.Dequeue();

            _timePoolUsing.Add(_g);

            _g.GetComponent<IPoolItem>().InitItem(_infoArr);

            ExitPoolAni(_pos,_g.transform, () =>
              {
                  if (_timePoolUsing.Remove(_g))
                      _timePoolNotUse.Enqueue(_g);

                  if (action2 != null)
                  {
                      action2.Invoke();
                  }



              });
        }


    }
    #endregion

    //-----------------------------------出入口动画------------------------------------
    public virtual void InPoolAni(Transform _t ,Action action=null)
    {
        _t.GetComponent<ItemAni>().PlayBack(action);
    }

    public virtual void ExitPoolAni(Vector3 _pos , Transform _t , Action action)
    {
        _t.GetComponent<ItemAni>().PlayShow(_pos , () => { InPoolAni(_t, action); });
    }

}
