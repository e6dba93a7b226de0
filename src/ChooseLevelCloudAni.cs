/*
 * Slides three cloud RectTransforms between their inspector start positions and offset positions
 * with DOTween sequences, driven by the scroll position from the scroll helper. Bron resets
 * positions and flags; PlayShow and PlayBack each run one 0.35 s sequence and invoke an optional
 * callback when it completes. The two flags keep the calls apart: a show cannot start while a back
 * sequence is running, and a back cannot start until a show has finished.
 */
using UnityEngine;
using DG.Tweening;
using System;
/// <summary>
/// 
/// 选关节面云朵出场动画
/// 
/// </summary>
public class ChooseLevelCloudAni :ItemAni
{
    [Space(20)]
    public Vector3 _cloud1StartPos;

    [Space(2)]
    public Vector3 _cloud2StartPos;

    [Space(2)]
    public Vector3 _cloud3StartPos;

    public RectTransform _cloud1Tran;

    public RectTransform _cloud2Tran;

    public RectTransform _cloud3Tran;

    private bool _isshow=false;
    /// <summary>
    /// True while the clouds rest at their start positions; cleared only when the show sequence
    /// completes.
    /// </summary>
    private bool _isclose;
    
    public override void Bron()
    {
        this._cloud1Tran.anchoredPosition = this._cloud1StartPos;
        this._cloud2Tran.anchoredPosition = this._cloud2StartPos;
        this._cloud3Tran.anchoredPosition = this._cloud3StartPos;
        this._isshow = false;
        this._isclose = true;
    }

    public override void PlayShow(Action _actionA)
    {
        if (!this._isshow && this._isclose)
        {
            this._seq_back?.Kill(true);
            this._isshow = true;
            this._seq = DOTween.Sequence();
            // Cloud 1 moves left by its own width, cloud 2 right by its width, and cloud 3 up by
            // its height; e.g. a start x of 0 with width 400 ends at x −400.
            this._seq.Append(this._cloud1Tran.DOAnchorPos3D(new Vector3(this._cloud1StartPos.x- this._cloud1Tran.sizeDelta.x, this._cloud1StartPos.y),0.35f))
                .Join(this._cloud2Tran.DOAnchorPos3D(new Vector3(this._cloud2StartPos.x + this._cloud2Tran.sizeDelta.x, this._cloud2StartPos.y), 0.35f))
                .Join(this._cloud3Tran.DOAnchorPos3D(new Vector3(this._cloud3StartPos.x, this._cloud3StartPos.y + this._cloud3Tran.sizeDelta.y), 0.35f))
                .OnComplete(()=> {
                    this._isclose = false;
                    _actionA?.Invoke();
                }) ;
        }
    }

    public override void PlayBack(Action _action)
    {
        if (this._isshow && !this._isclose)
        {
            // Kill(true) jumps any running show to its end state before the clouds are returned.
            this._seq?.Kill(true);
            this._isclose = true;
            this._seq_back = DOTween.Sequence();
            this._seq_back.AppendCallback(()=> { });
            this._seq_back.Append(this._cloud1Tran.DOAnchorPos3D(this._cloud1StartPos, 0.35f))
                .Join(this._cloud2Tran.DOAnchorPos3D(this._cloud2StartPos, 0.35f))
                .Join(this._cloud3Tran.DOAnchorPos3D(this._cloud3StartPos, 0.35f))
                .OnComplete(() => {
                    this._isshow = false;
                    _action?.Invoke();
                });
        }
    }
}
