/*
 * Keeps one Addressables handle per requested audio path, so repeat requests reuse a loaded clip
 * instead of loading it again. GetSingleResources returns the cached handle while it is still
 * valid; otherwise it loads through LoadAssetService and stores the new handle. ClearAudioAsset
 * releases every cached handle and empties the cache, so handles returned before then refer to
 * released operations.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Collections.Generic;

/// <summary>
/// 音效工厂类
/// </summary>
public class AudioClipFactory
{
    protected string
        loadPath;

    /// <summary>
    /// 音频缓存
    /// </summary>
    protected Dictionary<string, AsyncOperationHandle<AudioClip>>
        audioClipDic = new Dictionary<string, AsyncOperationHandle<AudioClip>>();

    /// <summary>
    /// 临时音频资源
    /// </summary>
    private AsyncOperationHandle<AudioClip> _audioClip;


    /// <summary>
    /// 音源管理器
    /// </summary>
    private AudioSourceManager _audioSourceManager;

    public AudioClipFactory(AudioSourceManager _manager)
    {
        _audioSourceManager = _manager;

        loadPath = "Assets/GameAssets/AudioClipAssets/";
    }

    private AudioSourceManager _manager;

    public void ClearAudioAsset()
    {
        foreach (var assetCache in audioClipDic)
        {
            Addressables.Release(assetCache.Value);
        }
        audioClipDic.Clear();
    }

    /// <summary>
    /// 获取单个资源
    /// </summary>
    /// <param name="resourcePath"></param>
    /// <returns></returns>
    public AsyncOperationHandle<AudioClip> GetSingleResources(string resourcePath)
    {
        try
        {
            string _cacheKey = resourcePath;

            // The cache hit also needs IsValid, so a handle released elsewhere is loaded again
            // rather than returned.
            if (audioClipDic.TryGetValue(_cacheKey, out _audioClip) && _audioClip.IsValid())
            {
                return _audioClip;
            }
            else //冲Addressables加载,缓存起来
            {
                var _aa =  LoadAssetService.LoadAudioClip(resourcePath);

                // A stale entry for the key is replaced by the fresh load.
                audioClipDic[_cacheKey] = _aa;

                return _aa;
            }
        }
        catch
        {
            // Any exception while looking up or loading yields a default handle, whose IsValid is
            // false.
            return default;
        }
    }
}
