/*
 * A pooled gold effect that flies its main object from a start position to an end position, then
 * returns itself to the pool given in Init.
 */
using DG.Tweening;
using UnityEngine;

public class OrderGoldEffectItem : MonoBehaviour
{
    OrderGoldEffectPool _pool;

    public GameObject _mainObj;

    public bool _isOver;
    public void PlayEffect(Vector3 _startPos,Vector3 _endPos)
    {
         Hide();


        _mainObj.transform.position = _startPos;
        Show();
        // Init must have set _pool before this 0.8-second move ends.
        _mainObj.transform.DOMove(_endPos, 0.8f).OnComplete(()=> {
            _isOver =  true;
            _pool.Recycle(this);
        });
    }

    public void Hide()
    {
        _mainObj.SetActive(false);
        _mainObj.transform.localPosition = Vector3.zero;
    }
    public void Show()
    {
        _mainObj.SetActive(true);
    }

    public void Init(OrderGoldEffectPool _pool)
    {
        this._pool = _pool;
        _mainObj.SetActive(false);
        _isOver=false;
    }
}
