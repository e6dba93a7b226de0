/*
 * Forwards loading progress and messages to an optional IUpdater listener. Once content is ready,
 * it loads the localization and data config assets into CFGMananger and then switches to the
 * configured scene. Each forwarding call is dropped silently while _listener is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AssetUpdater : MonoBehaviour, IUpdater
{
    public IUpdater _listener
    {
        get;
        set;
    }
    public void OnStart() { _listener?.OnStart(); }
    public void OnMessage(string msg)
    {
        _listener?.OnMessage(msg);
    }
    public void OnProgress(float progress) { _listener?.OnProgress(progress); }

    public void OnVersion(string ver) { _listener?.OnVersion(ver); }

    public void OnClear() { _listener?.OnClear(); }

    /// <summary>
    /// Scene name passed to SceneTranslation at the end of EnterGameIE, set in the inspector.
    /// </summary>
    [SerializeField] private string gameScene = "";
    /// <summary>
    /// _ishsow is not read; every call enters the game.
    /// </summary>
    public void ShowEnterGameObj(bool _ishsow)
    {

        EnterGame();
    }
    /// <summary>
    /// 展示进度条
    /// <para>
    /// _slidertitle:展示加载标题</para>
    /// <para>
    /// _sliderVlaue 0-1加载程度</para>
    /// </summary>
    /// <param name="_slidertitle"></param>
    /// <param name="_sliderVlaue"></param>
    public void ShowSlider(string _slidertitle, float _sliderVlaue)
    {
        OnMessage(_slidertitle);
        OnProgress(_sliderVlaue);
    }

    public void EnterGame()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("game_in_end");
        StartCoroutine(EnterGameIE());
    }

    /// <summary>
    /// Loads the two configs one after another and hands each result to CFGMananger only on
    /// success. It releases each handle before loading gameScene. A result of the wrong type
    /// reaches the setter as null through the as cast.
    /// </summary>
    IEnumerator EnterGameIE()
    {
        var _assetHander1 = LoadAssetService.LoadCFG("LocalLizationData");
        _assetHander1.Completed += (handle) =>
        {
            if (_assetHander1.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                MonoSingleton<CFGMananger>.Instance.SetWLocalizationDataAsset(_assetHander1.Result as WLocalLizationAsset);
            }
        };
        yield return _assetHander1;
        // Yielding a float waits one frame, not 0.01 seconds.
        yield return 0.01f;
        UnityEngine.AddressableAssets.Addressables.Release(_assetHander1);
        var _assetHander = LoadAssetService.LoadCFG("DataConfig");
        _assetHander.Completed += (handle) =>
        {
            if (_assetHander.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                MonoSingleton<CFGMananger>.Instance.SetWCFGDataAsset(_assetHander.Result as WCFGDataAsset);
            }
        };
        yield return _assetHander;
        UnityEngine.AddressableAssets.Addressables.Release(_assetHander);
        // The scene loads whether or not either config succeeded; a failure only skips its setter.
        MonoSingleton<SceneTranslation>.Instance.LoadScene(gameScene);
    }

}
