/*
 * Base for hall windows that opens and closes them through the attached animation. Opening plays
 * an optional sound, runs the subclass InitWindow, re-enables the listed raycasters and canvases
 * and hooks the back button, then fires OnWindowOpen after the show animation. Closing refreshes
 * red points and, after the back animation, turns input off, fires OnWindowClose and clears the
 * callbacks and button listeners. Each open adds one back-button listener that only a close
 * removes, so opening twice without closing stacks them.
 */
using UnityEngine.Events;
using UnityEngine.UI;

using System.Collections.Generic;
using System;

using UnityEngine;

public abstract class HallWindowBase : MonoBehaviour
{
    public GameObject _mainObj; //总界面物体

    public GameObject _maskObj; //遮照物体

    public ItemAni _windowAni; //动画类
    public List<GraphicRaycaster> _AllCRaycasters; //所有的GraphicRaycaster
    public List<Canvas> _AllCanvas; //所有上面挂了Canvans组件 是overlays 的组件
    public Button _btnBack; //关闭按钮

    public Action OnWindowOpen; //窗口打开回调
    public Action OnWindowClose; //窗口关闭回调

    //--------------窗口统一随窗口出入渐入效果，初始化时取得
    [Header("CavasGroup")]
    CanvasGroup _canvasGroup;

    //--------------脚本位置设定
    [Header("是否有打开 关闭音效")]
    public bool _isPlayOpen = true; //是否有打开音效
    public bool _isPlayClose = true;//是否有关闭音效 

    [Header("是否生成在缩小性适配窗口")]
    [SerializeField]public bool _isBuildNormalWindow = true; 

    /// <summary>
    /// 窗口打开
    /// </summary>
    protected virtual void OpenWindow()
    {
        if(_isPlayOpen){
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        }

        InitWindow();
        CaptureWindow();

        _windowAni.PlayShow(()=>{
            OnWindowOpen?.Invoke();        
        });
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    protected virtual void CloseWindow()
    {
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
        
        _windowAni.PlayBack(()=>{
            // Input stays live until the back animation ends, and is cut before the close callback
            // runs.
            SetWindowCanvasOffOrOn(false);
            OnWindowClose?.Invoke();
            // Runs after OnWindowClose, so handlers are invoked before being cleared and must be
            // assigned again for the next opening.
            ReleaseWindow();
        });
    }

    /// <summary>
    /// 子类重写此方法，实现自己的初始化
    /// </summary>
    protected virtual void InitWindow(){}

    /// <summary>
    /// ui打开界面
    /// </summary>
    public void BtnCLick_OpenWindow()
    {
        OpenWindow();
    }

    /// <summary>
    /// ui按钮关闭界面
    /// </summary>
    public void BtnClick_CloseWindow()
    {
        CloseWindow();
    }

    /// <summary>
    /// 释放所有的委托回调
    /// </summary>
    protected virtual void ReleaseWindow()
    {
        OnWindowOpen = null;
        OnWindowClose = null;
        if(_btnBack!=null){
            _btnBack?.onClick.RemoveAllListeners();
        }
    }
    
    /// <summary>
    /// 监听界面按钮的统一部分
    /// </summary>
    protected virtual void CaptureWindow()
    {
        SetWindowCanvasOffOrOn(true);

        if(_btnBack!=null){
            _btnBack?.onClick.AddListener(()=>{
                if(_isPlayClose){
                    Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                }
                CloseWindow();
            });
        }
    }

    private void SetWindowCanvasOffOrOn(bool _isOn)
    {
        EnableAllGrRaycaster(_isOn);
    }
    private void EnableAllGrRaycaster(bool _isEnable)
    {
        // Disabling the Canvas components also stops them drawing, not just receiving clicks; both
        // lists must be assigned.
        for (int i = 0; i < _AllCRaycasters.Count; i++)
        {
            _AllCRaycasters[i].enabled = _isEnable;
        }
        for (int i = 0; i < _AllCanvas.Count; i++)
        {
            _AllCanvas[i].enabled = _isEnable;
        }
    }

    /// <summary>
    /// Runs only the subclass setup, without sound, input changes or animation.
    /// </summary>
    public void Init(){
        InitWindow();
    }
}
