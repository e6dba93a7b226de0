/*
 * Slides the hall between the level-choosing area and the economic area, using the canvas width as
 * the travel distance. Bron must run first, because it reads that width and places both areas.
 * PlayShow and PlayBack without arguments snap the offsets at once. The overloads that take a
 * callback tween the same offsets with DOTween over _time seconds and invoke the callback when
 * done. Show moves the level area one screen left and brings the economic area to zero, and Back
 * reverses this. Each tweened direction kills the other direction's sequence before building its
 * own, so reversing mid-animation does not fight a running tween.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 大厅界面动画
/// </summary>
public class HallRoomAni : ItemAni
{
    public RectTransform _HallcavasRectTransform;
    public RectTransform _chooseLevlesArea;
    public RectTransform _economicArea;

    private float _screenWidth;

    public float _time;

    public override void Bron()
    {
        // Example: a canvas 1080 wide gives _screenWidth 1080, so the level area's left offset
        // becomes -1080.
        _screenWidth = _HallcavasRectTransform.sizeDelta.x;

        Debug.Log(_screenWidth+ "==============>");

        _chooseLevlesArea.offsetMin = new Vector2( -_screenWidth, _chooseLevlesArea.offsetMin.y);
        _economicArea.anchoredPosition3D = Vector3.zero;

        
    }

    public override void PlayShow()
    {
         // Shifting offsetMin and offsetMax by the same amount moves the stretched rect without
         // resizing it.
         _chooseLevlesArea.offsetMin = new Vector2(-_screenWidth, 0);
        _chooseLevlesArea.offsetMax = new Vector2(-_screenWidth, 0);

        _economicArea.offsetMin = Vector2.zero;
        _economicArea.offsetMax = Vector2.zero;
    }

    public override void PlayBack()
    {
        _chooseLevlesArea.offsetMin = Vector2.zero;
        _chooseLevlesArea.offsetMax = Vector2.zero;

        _economicArea.offsetMin = new Vector2(_screenWidth, 0);
        _economicArea.offsetMax = new Vector2(_screenWidth, 0);
    }


    public override void PlayShow(Action _actionA)
    {
        _seq?.Kill(false);

        _seq_back = DOTween.Sequence();


        _seq_back.Append(DOTween.To(()=> _chooseLevlesArea.offsetMin,(xxx)=> _chooseLevlesArea.offsetMin =xxx, new Vector2(-_screenWidth, 0),_time));
        _seq_back.Join(DOTween.To(() => _chooseLevlesArea.offsetMax, (xxx) => _chooseLevlesArea.offsetMax = xxx, new Vector2(-_screenWidth, 0), _time));
        _seq_back.Join(DOTween.To(() => _economicArea.offsetMax, (xxx) => _economicArea.offsetMax = xxx, new Vector2(0, 0), _time));
        _seq_back.Join(DOTween.To(() => _economicArea.offsetMin, (xxx) => _economicArea.offsetMin = xxx, new Vector2(0, 0), _time));

       

        _seq_back.OnComplete(()=> {

            _actionA?.Invoke();

        });
    }

    public override void PlayBack(Action _actionA)
    {
        _seq_back?.Kill(false);

        _seq = DOTween.Sequence();


        _seq.Append(DOTween.To(() => _chooseLevlesArea.offsetMin, (xxx) => _chooseLevlesArea.offsetMin = xxx, new Vector2(0, 0), _time));
        _seq.Join(DOTween.To(() => _chooseLevlesArea.offsetMax, (xxx) => _chooseLevlesArea.offsetMax = xxx, new Vector2(0, 0), _time));
        _seq.Join(DOTween.To(() => _economicArea.offsetMax, (xxx) => _economicArea.offsetMax = xxx, new Vector2(_screenWidth, 0), _time));
        _seq.Join(DOTween.To(() => _economicArea.offsetMin, (xxx) => _economicArea.offsetMin = xxx, new Vector2(_screenWidth, 0), _time));

        _seq.OnComplete(() => {

            _actionA?.Invoke();

        });
    }

}
