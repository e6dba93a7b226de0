/*
 * Asks Addressables whether the level content for the current city still has bytes to download,
 * and downloads it behind a fill bar when it does. The key comes from LevelNameDic by
 * _module._cityID, so _module must be set before either check runs. CheckModuleState only chooses
 * between two callbacks. CheckIsNeedUpdate either runs its callback at once or starts the
 * DownLoadLevleAsset coroutine, which drives the bar and hands the finished handle to
 * OnDownLoadSucces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Debug = UnityEngine.Debug;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// 下载AB包模块
/// </summary>
public class LevleAssetDownLoader : MonoBehaviour
{
    public GameObject _downLoadSliderObj; //下载条
    public Image _downLoadSlider;
    public Button _downLoadButton;

    public LevleModuelService _module;

    /// <summary>
    /// Clearing runtime listeners before adding one keeps OnDownLoad registered only once on this
    /// button.
    /// </summary>
    void Awake()
    {
        _downLoadButton?.onClick.RemoveAllListeners();
        _downLoadButton?.onClick.AddListener(OnDownLoad);
    }

    private void OpenDownLoadSlider()
    {
        _downLoadSliderObj.gameObject.SetActive(true);
        _downLoadSlider.fillAmount = 0;
    }

    private void CloseDownLoadSlider()
    {
        _downLoadSliderObj.gameObject.SetActive(false);
        _downLoadSlider.fillAmount = 1;
    }

    private void UpdateDownLoadslider(float _value)
    {
        // The bar empties as the download proceeds: Percent 0.25 gives fillAmount 0.75, and a
        // finished download (1.0) gives 0.
        _downLoadSlider.fillAmount = 1 - _value;
    }

    /// <summary>
    /// 判断是否已经缓存过模块: 已经缓存，执行第一个委托，未缓存，执行第二个委托
    /// </summary>
    /// <param name="_actionNeed"></param>
    /// <param name="_actionNotNeed"></param>
    public void CheckModuleState(Action _actionNeed, Action _actionNotNeed)
    {
        // A download size above zero invokes the second delegate, and zero invokes the first; if
        // the size query fails, neither runs.
        string _key = LevelNameDic.LevleNameDictionary[_module._cityID];

        AsyncOperationHandle<long> _downloadSizeHander = Addressables.GetDownloadSizeAsync(_key);

        _downloadSizeHander.Completed += (hanle) =>
        {
            if (_downloadSizeHander.Status == AsyncOperationStatus.Succeeded)
            {
                if (_downloadSizeHander.Result > 0)
                {
                    _actionNotNeed?.Invoke();
                }
                else
                {
                    _actionNeed?.Invoke();
                }
            }
        };
    }

    /// <summary>
    /// 检测某个Key对应的关卡资源是否有更新
    /// </summary>
    /// <param name="_action"></param>
    public void CheckIsNeedUpdate(Action _action)
    {
        // 对于非历史遗留问题，_cityID现在就代表了对应的场景下标，Key就直接由Key字典获取
        string _key = LevelNameDic.LevleNameDictionary[_module._cityID];
        AsyncOperationHandle<long> _downloadSizeHander = Addressables.GetDownloadSizeAsync(_key);
        _downloadSizeHander.Completed += (hanle) =>
        {

            if (_downloadSizeHander.Status == AsyncOperationStatus.Succeeded)
            {
                // When bytes are missing, _action is skipped, and nothing in this class calls it
                // after the download finishes.
                if (_downloadSizeHander.Result > 0)
                {
                    Debug.Log("需要进行下载");
                    OpenDownLoadSlider();
                    OnHaveUpdate(hanle);


                    StartCoroutine(DownLoadLevleAsset(_key));
                    // 需要更新，不进入！
                }
                else
                {
                    Debug.Log("不需要进行下载");
                    CloseDownLoadSlider();
                    OnNoUpdate(hanle);

                    // 没有更新，直接加载
                    _action?.Invoke();
                }
            }
            else
            {
                // A failed size query shows tip 20034 and never invokes _action.
                HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20034);

                Debug.Log("......................");
            }
        };
    }

    IEnumerator DownLoadLevleAsset(string _key)
    {
        Addressables.InitializeAsync();
        // With autoRelease false, the handle stays alive after completion, so OnDownLoadSucces can
        // still read its status and downloaded bytes and then release it on success.
        AsyncOperationHandle _downLoadhandel = Addressables.DownloadDependenciesAsync(_key, false);
        // Unity treats a yielded float as a wait of one frame, so this polls every frame and
        // refreshes the bar from the current percent.
        while (!_downLoadhandel.IsDone)
        {
            UpdateDownLoadslider(_downLoadhandel.GetDownloadStatus().Percent);
            yield return _downLoadhandel.GetDownloadStatus().Percent;
        }

        // Completed is attached only after the loop sees IsDone, so OnDownLoadSucces is the step
        // that closes the bar.
        _downLoadhandel.Completed += OnDownLoadSucces;
        yield return _downLoadhandel;
    }


    private void OnDownLoadSucces(AsyncOperationHandle _operation)
    {
        Debug.Log(_operation.Status);
        if (_operation.Status == AsyncOperationStatus.Succeeded)
        {
            CloseDownLoadSlider();

            Debug.Log("下载成功" + _operation.GetDownloadStatus().DownloadedBytes.GetFileSize());
            // 释放句柄：在下面的函数执行完毕后 自动会释放掉句柄，如果外套一层Handle 则句柄数为负数，导致后续加载有点问题
            Addressables.Release(_operation);
        }
        else
        {
            Debug.Log("故障");
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20032);
            CloseDownLoadSlider();
        }
    }

    private void OnDownLoadFaliure(AsyncOperationHandle _operation)
    {
        Debug.Log("下载失败");
        Addressables.Release(_operation);
    }

    private void OnHaveUpdate(AsyncOperationHandle _operation)
    {
        // This handle is the size query from CheckIsNeedUpdate, so its Result is a boxed long and
        // must be cast before formatting.
        Debug.Log("需要下载" + ((long)_operation.Result).GetFileSize());
    }

    private void OnNoUpdate(AsyncOperationHandle _operation)
    {
        Debug.Log("不需要下载");
    }


    private void OnDownLoad()
    {
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20033);
    }
}
