/*
 * Runs the Addressables content check that comes before entering the game. It initializes
 * Addressables and refreshes the catalog if the server reports newer ones. It then measures how
 * much content under the "Local" key still needs downloading, and either asks the player to
 * download it or goes straight into the game. The check starts when the GameInfoCheck in the scene
 * raises onResourcemonitoring, and each failure dialog offers a retry that restarts the whole
 * sequence from initialization. Progress and messages go to the AssetUpdater on the first child,
 * and the NetworkMonitor on the same object reports connectivity changes back here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;
/// <summary>
/// 包内资源验证
/// </summary>
public class AssetUpdateCheck : MonoBehaviour, INetworkMonitorListener
{
    private NetworkMonitor _monitor;
    /// <summary>
    /// 更新资源链接
    /// </summary>
    /// <value></value>
    public static string remoteUrl;
    /// <summary>
    /// 资源更新界面
    /// </summary>
    /// <value></value>
    public AssetUpdater _Updater
    {
        get;
        private set;
    }
    private GameInfoCheck infoCheck
    {
        get;
        set;
    }
    /// <summary>
    /// 资源更新状态验证
    /// </summary>
    /// <value></value>
    public bool _isUpdating
    {
        get;
        private set;
    }

    /// <summary>
    /// Gate for OnReachablityChanged: it stays false until StartAssetCheck runs, so connectivity
    /// changes before the check is requested are ignored.
    /// </summary>
    bool _isCanNetReachablity
    {
        get;
        set;
    }
    [Header("指定远程地址")]
    public string _url;

    /// <summary>
    /// Needs a NetworkMonitor on this object, an AssetUpdater on child index 0 and a GameInfoCheck
    /// somewhere in the scene; if any is missing, the lines below throw.
    /// </summary>
    void Awake()
    {

        _isCanNetReachablity = false;
        _monitor = this.gameObject.GetComponent<NetworkMonitor>();
        _Updater = this.transform.GetChild(0).GetComponent<AssetUpdater>();
        infoCheck = GameObject.FindObjectOfType<GameInfoCheck>();
        _monitor.listener = this;
        infoCheck.onResourcemonitoring += StartAssetCheck;
        // Lets GameInfoCheck drive the progress bar directly through the same updater.
        infoCheck.OnShowSlider += _Updater.ShowSlider;
    }

    public static void SetDownLoadUrl(string _url)
    {
        remoteUrl = _url;

    }

    /// <summary>
    /// 检测资源更新方法
    /// </summary>
    public void CheckAssetUptate()
    {
        StartCoroutine(IresourceCheck());
    }


    /// <summary>
    /// Each stage waits for the previous one. The retry dialogs raised from the Completed callbacks
    /// call CheckAssetUptate, which starts a new coroutine rather than resuming this one.
    /// </summary>
    IEnumerator IresourceCheck()
    {
        //查看资源是否已经初始化
        var asyncInit = Addressables.InitializeAsync();
        asyncInit.Completed += (handle) =>
        {
            if (handle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Failed)
            {

                _Updater.ShowSlider("资源检测错误", 0f);
                // Retry restarts the check from initialization; any other choice quits the
                // application.
                MessageBox mbUncheck = MessageBox.Show("提示！", "资源服务器访问失败，请保持网络通畅或联系开发者。", "重试", "退出");
                mbUncheck.onComplete += (id) =>
                {
                    if (id == MessageBox.EventId.Ok)
                    {
                        CheckAssetUptate();
                    }
                    else
                    {
                        Application.Quit();

                    }
                };
            }
        };
        yield return asyncInit;
        //检查资源是否有更新
        var handler = Addressables.CheckForCatalogUpdates(false);
        // Passing false to CheckForCatalogUpdates keeps the handle alive after completion, so
        // handler.Result can still be read below.
        handler.Completed += (handle) =>
        {
            if (handle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Failed)
            {
                _Updater.ShowSlider("资源检测错误", 0f);
                MessageBox mb = MessageBox.Show("提示！", "资源服务器访问失败，请保持网络通畅或联系开发者。", "重试", "退出");
                mb.onComplete += (id) =>
                {
                    if (id == MessageBox.EventId.Ok)
                    {
                        CheckAssetUptate();
                    }
                    else
                    {
                        Application.Quit();
                    }
                };
            }
        };
        yield return handler;
        List<string> resultlist = handler.Result;
        // An empty list means the cached catalog is current, so the catalog update is skipped.
        if (resultlist.Count > 0)
        {
            var _update = Addressables.UpdateCatalogs(resultlist, false);
            yield return _update;
        }
        // The size query and the later download both use this key, so only content reachable from
        // "Local" is measured and fetched.
        string key = "Local";
        var downloadsizehandle = Addressables.GetDownloadSizeAsync(key);
        downloadsizehandle.Completed += (handle2) =>
        {
            if (handle2.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
            {
                // Result is the remaining byte count. Zero means everything is already cached, so
                // the game is entered without asking.
                if (handle2.Result > 0)
                {
                    Debug.Log("更新资源");

                    _Updater.OnProgress(0f);
                    _Updater.OnMessage("发现本地更新，准备确定...");
                    StartCoroutine(UpdateAsset(key, handle2));
                }
                else
                {

                    _Updater.OnProgress(1f);
                    _Updater.OnMessage(string.Format(infoCheck.GetLanguage(37)));
                    Debug.Log("没有资源进行更新");
                    // ShowEnterGameObj ignores its argument and starts entering the game
                    // immediately.
                    _Updater.ShowEnterGameObj(true);
                }
            }
            else
            {
                _Updater.ShowSlider("资源检测错误", 0f);
                MessageBox mbSize = MessageBox.Show("提示！", "资源服务器访问失败，请保持网络通畅或联系开发者。", "重试", "退出");
                mbSize.onComplete += (id) =>
                {
                    if (id == MessageBox.EventId.Ok)
                    {
                        CheckAssetUptate();
                    }
                    else
                    {
                        Application.Quit();
                    }
                };
            }

        };


    }

    /// <summary>
    /// Reached only when the size query succeeded with a positive result, so _sizehandle.Result is
    /// the byte count shown in the prompt.
    /// </summary>
    IEnumerator UpdateAsset(string _lablekey, AsyncOperationHandle<long> _sizehandle)
    {
        string tip = $"发现内容更新，总计需要下载 {ExpandCommon.GetFileSize(_sizehandle.Result)} 内容";
        MessageBox mb = MessageBox.Show("提示", tip, "下载", "退出");
        yield return mb;
        // isOk chooses between downloading and quitting.
        if (mb.isOk)
        //点击确定
        {
            Debug.Log("点击下载");
            // autoRelease is false, so the handle stays valid for the status polling and the
            // Completed check until the explicit Release below.
            AsyncOperationHandle _downloadhandle = Addressables.DownloadDependenciesAsync(_lablekey, false);
            _downloadhandle.Completed += (handle) =>
              {
                  if (_downloadhandle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
                  {
                      _Updater.OnProgress(1f);
                      _Updater.OnMessage(string.Format(infoCheck.GetLanguage(37)));
                      _Updater.ShowEnterGameObj(true);
                  }
                  else
                  {

                      _Updater.OnMessage("下载故障，请重启游戏或者联系技术支持");
                      _Updater.OnProgress(0f);
                  }

              };
            // Polls once per frame, because yielding a float makes Unity wait a single frame.
            // Percent runs from 0 to 1, so 0.423 is shown as CeilToInt(42.3) = 43%.
            while (!_downloadhandle.IsDone)
            {
                Debug.Log(_downloadhandle.GetDownloadStatus().Percent);
                _Updater.OnProgress(_downloadhandle.GetDownloadStatus().Percent);
                _Updater.OnMessage(string.Format("更新资源中{0}%", Mathf.CeilToInt(_downloadhandle.GetDownloadStatus().Percent * 100)));
                yield return _downloadhandle.GetDownloadStatus().Percent;
            }
            yield return _downloadhandle;
            // Balances the autoRelease false above; after this the handle must not be used.
            Addressables.Release(_downloadhandle);
        }
        else
        {
            Debug.Log("点击退出");
            Quit();
        }

    }

    void Quit()
    {

        Application.Quit();
    }


    /// <summary>
    /// Called by NetworkMonitor through the listener assigned in Awake.
    /// </summary>
    public void OnReachablityChanged(NetworkReachability reachability)
    {
        if (!_isCanNetReachablity)
        {
            return;
        }
        // Losing the connection shows a warning whose non-OK button quits. OK only dismisses it,
        // and the check is not resumed until a reachable state is reported.
        if (reachability == NetworkReachability.NotReachable)
        {

            MessageBox mb = MessageBox.Show("提示！", "找不到网络，请确保手机已经联网", "确定", "退出");
            mb.onComplete += (id) =>
            {
                if (id != MessageBox.EventId.Ok)
                {
                    Quit();

                }
            };
        }
        else
        {
            // A reachable state restarts the full check and closes every open message box,
            // including pending retry dialogs.
            CheckAssetUptate();
            MessageBox.CloseAll();
        }
    }

    /// <summary>
    /// Handler for GameInfoCheck.onResourcemonitoring. A null or empty url leaves the previously
    /// stored remoteUrl in place.
    /// </summary>
    void StartAssetCheck(string _url)
    {

        _isCanNetReachablity = true;
        Debug.Log("开始监测资源！" + _url);
        _Updater.OnMessage(infoCheck.GetLanguage(38));
        _Updater.OnProgress(0);
        if (!string.IsNullOrEmpty(_url))
        {
            SetDownLoadUrl(_url);
        }
        CheckAssetUptate();
    }
}
