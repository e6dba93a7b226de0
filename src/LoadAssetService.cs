/*
 * Loads Addressables assets and keeps the handles of loaded prefabs in one queue, so they can be
 * released together when a new level loads. ClearHanders empties the audio pool and then releases
 * that queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Debug = UnityEngine.Debug;
using UnityEngine.ResourceManagement.AsyncOperations;
using Spine.Unity;
using System.Collections;

public static class LoadAssetService
{
    /// <summary>
    /// 记录异步加载的Handle
    /// 通称缓存池，保存的是句柄的概念，在加在新关卡的时候，统一释放掉上个关卡的加载资源
    /// </summary>
    public static Queue<AsyncOperationHandle> _tempHandles = new Queue<AsyncOperationHandle>();

    public static void AddHandle(AsyncOperationHandle<GameObject> _handle)
    {
        _tempHandles.Enqueue(_handle);
    }

    public static void ClearHanders()
    {
        // 清除音频池
        Singleton<AudioSourceManager>.Instance.ClearAudioAsset();

        foreach (var _handle in _tempHandles)
        {
            // Invalid handles, such as ones already released elsewhere, are skipped rather than
            // released a second time.
            if(_handle.IsValid())
            Addressables.Release(_handle);
        }
        _tempHandles.Clear();
    }

    #region 加载任意资源

    public static AsyncOperationHandle<GameObject> LoadPerfab(string _perfabName)
    {
        AsyncOperationHandle<GameObject> _handle = Addressables.LoadAssetAsync<GameObject>(_perfabName);
        AddHandle(_handle);
        return _handle;
    }

    /// <summary>
    /// Config and audio handles are not queued, so ClearHanders never releases them and the caller
    /// owns their release.
    /// </summary>
    public static AsyncOperationHandle<ScriptableObject> LoadCFG(string _assetName)
    {
        return Addressables.LoadAssetAsync<ScriptableObject>(_assetName);
    }

    public static AsyncOperationHandle<AudioClip> LoadAudioClip(string _clipName)
    {
        return Addressables.LoadAssetAsync<AudioClip>(_clipName);
    }
    #endregion

}
