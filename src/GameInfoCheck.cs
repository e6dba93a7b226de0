using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First object of the loading screen: once the privacy consent is given it starts the resource check
/// (onResourcemonitoring with the content address), and it holds the few texts shown before
/// localization is loaded.
/// </summary>
public class GameInfoCheck : MonoBehaviour
{
    private static readonly Dictionary<int, string> launchTexts = new Dictionary<int, string>
    {
        { 37, "资源检查完成，进入游戏" },
        { 38, "正在检查资源…" },
    };

    [Header("内容地址")]
    public string remoteUrl = "";

    public event Action<string> onResourcemonitoring;
    public event Action<string, float> OnShowSlider;

    [Header("隐私协议")]
    public PrivacyTC privacyTC;

    /// <summary>Nothing starts before the privacy consent: the check runs from its callback.</summary>
    private void Start()
    {
        privacyTC.OpenWindow(() =>
        {
            OnShowSlider?.Invoke(GetLanguage(38), 0f);
            onResourcemonitoring?.Invoke(remoteUrl);
        });
    }

    public string GetLanguage(int id)
    {
        return launchTexts.TryGetValue(id, out string text) ? text : id.ToString();
    }
}
