using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the loaded localization and config assets: texts of the current language and the
/// config sections by type. Loaded once at launch and kept across scenes.
/// </summary>
public class CFGMananger : MonoSingleton<CFGMananger>
{
    private WLocalLizationAsset _localization;
    private WCFGDataAsset _cfg;
    private readonly Dictionary<Type, BaseCFG> _cfgs = new Dictionary<Type, BaseCFG>();

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>The texts in use from now on, in their saved language (the guide takes its texts from them).</summary>
    public void SetWLocalizationDataAsset(WLocalLizationAsset asset)
    {
        _localization = asset;
        _localization.InitAndSetLanguage(asset.nowLanguage);
    }

    public void SetWCFGDataAsset(WCFGDataAsset asset)
    {
        _cfg = asset;
        _cfgs.Clear();
        foreach (var field in typeof(WCFGDataAsset).GetFields())
        {
            if (field.GetValue(asset) is BaseCFG section)
            {
                _cfgs[section.GetType()] = section;
            }
        }
    }

    public T GetGameCFG<T>() where T : BaseCFG
    {
        return _cfgs.TryGetValue(typeof(T), out BaseCFG section) ? (T)section : null;
    }

    public LevelInfoCFG GetLevelInfo(string levelName)
    {
        return _cfg.levelInfos.Find(x => x.levelName == levelName);
    }

    public (string str, Font font) GetDynamicText(int id)
    {
        return _localization.GetDynamicText(id);
    }

    public (string[] texts, Font font) GetDynamicText(params int[] ids)
    {
        return _localization.GetDynamicText(ids);
    }

    /// <summary>The texts of the ids from first to last, both included, in that order; a last below first counts down.</summary>
    public (string[] str, Font font) GetDynamicTextFT(int first, int last)
    {
        int step = last >= first ? 1 : -1;
        int[] ids = new int[Math.Abs(last - first) + 1];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = first + i * step;
        }
        return _localization.GetDynamicText(ids);
    }

    public Font GetCurrentLanguageFont()
    {
        return _localization.GetCurrentFont();
    }

    public WLocalLizationAsset.LanguageDefine GetLanguageDefine()
    {
        return _localization.GetCurrentLanguage();
    }

    public int GetNowLanguageID()
    {
        return _localization.nowLanguage;
    }

    public bool ChangeLanguage(int languageID)
    {
        return _localization.ChangeLanguage(languageID);
    }
}
