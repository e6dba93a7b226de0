/*
 * Window animation that plays nothing: PlayShow and PlayBack run their callback at once, and Bron
 * resets the main transform to unit scale. It must share its object with a HallWindowBase, whose
 * main object Awake reads.
 */
using System;
using UnityEngine;

public class HallWindowAni : ItemAni
{
  private HallWindowBase _windowbase; //所有的ui都继承
  private Transform _mainTran; //rect
  private void Awake()//直接挂在窗口节点上
  {
    _windowbase = GetComponent<HallWindowBase>();
    _mainTran = _windowbase._mainObj.transform;//总界面transform
  }
  public override void Bron(){
      _mainTran.localScale = Vector3.one;
  }

  public override void PlayShow(Action _actionA)
  {
      if(_actionA!=null){
          _actionA();
      }
  }
  public override void PlayBack(Action _action)
  {
      if (_action != null)
    {
      _action();
    }
  }
}
