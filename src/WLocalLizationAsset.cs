/*
 * Stores per-language text tables as a ScriptableObject and answers lookups for the language
 * selected by nowLanguage. Each LanguageDefine bundles plain texts, numbered dynamic texts,
 * per-level task and chat texts, config name lists, and the guide texts that InitAndSetLanguage
 * pushes into NewGuideMgr's data. Lookups go through GetCurrentLanguage, which falls back to index
 * 0 when nowLanguage is past the end of languages. Each text getter on the asset returns nowFont
 * alongside the string, and missing entries are logged and replaced by a fallback or null instead
 * of throwing.
 */
using ChinarTools.Date;
using DG.Tweening;
using RotaryHeart.Lib.SerializableDictionary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class WLocalLizationAsset : ScriptableObject
{
    [System.Serializable]
    public class LanguageDefine
    {
        public string languageName;

        public List<PassLevelLanguage> passLevelLanguage = new List<PassLevelLanguage>();

        /// <summary>
        /// 配置信息
        /// </summary>
        public CFGLocalizationInfo cfgInfo = new CFGLocalizationInfo();

        public StringStringDictionary strDic = new StringStringDictionary();

        public IntStringDictionary dynamicTextDic = new IntStringDictionary();

        public NewGuideDictionary newGuideInfo = new NewGuideDictionary();


        /// <summary>
        /// Scans the list in order and returns the first config with a matching level id; if none
        /// matches, it logs and returns null, so callers must handle null.
        /// </summary>
        public PassLevelLanguage GetNowLevelConfig(int levelID)
        {
            for (int i = 0; i < passLevelLanguage.Count; i++)
            {
                if (levelID == passLevelLanguage[i].levelID)
                {
                    return passLevelLanguage[i];
                }
            }

            Debug.LogError("获取关卡本地化信息失败，未找到关卡配置信息，关卡ID：" + levelID);
            return null;
        }
    }
    /// <summary>
    /// One entry of NewGuideDictionary, keyed by nav id. nodeName replaces the nav's name, and
    /// nodesContentInfo supplies each step's text by position.
    /// </summary>
    [System.Serializable]
    public class NewGuideNdoeInfo
    {
        public int id;
        public string nodeName;
        public List<string> nodesContentInfo;

        public NewGuideNdoeInfo()
        {
            nodesContentInfo = new List<string>();
        }
    }

    [System.Serializable]
    public class CFGLocalizationInfo
    {
        public List<string> mapNameInfo;
        public List<string> provinceNameInfo;
        public List<string> specialNameInfo;
        public List<string> specialDesInfo;
        public List<string> souNameInfo;
        public List<string> souDesInfo;
        public List<string> souFinishTipsInfo;
        public List<string> souTriggerTipsInfo;

        public CFGLocalizationInfo()
        {
            mapNameInfo = new List<string>();
            provinceNameInfo = new List<string>();

            specialNameInfo = new List<string>();
            specialDesInfo = new List<string>();

            souNameInfo = new List<string>();
            souDesInfo = new List<string>();
            souFinishTipsInfo = new List<string>();
            souTriggerTipsInfo = new List<string>();
        }
    }


    [System.Serializable]
    public class PassLevelLanguage
    {
        public int levelID;

        public string levelName;

        public ATLanguageInfo atLanguageInfo;

        public ChatLanguageInfo chatLanguageInfo;

        public PassLevelLanguage()
        {
            atLanguageInfo = new ATLanguageInfo();
            chatLanguageInfo = new ChatLanguageInfo();
        }

        /// <summary>
        /// The chatStr argument is the fallback, returned unchanged when no localized text exists
        /// for the element id.
        /// </summary>
        public string GetChatStr(string chatStr,int elementID)
        {
            string str = "";
            if (chatLanguageInfo.idChatDic.TryGetValue(elementID,out str))
            {
                return str;
            }
            else
            {
                Debug.LogError("未找到本地化配置 ID:" + elementID);
                return chatStr;
            }
        }
    }

    [System.Serializable]
    public class ATLanguageInfo
    {
        [System.Serializable]
        public class ATInfo
        {
            public int taskId;

            public string taskName;

            public string triggerStr;

            public string triggerRewardWords;

            public string triggerFailWords;

        }

        public List<ATInfo> ATinfos;
        public ATLanguageInfo()
        {
            ATinfos = new List<ATInfo>();
        }



    }

    [System.Serializable]
    public class ChatLanguageInfo
    {
        public IntStringDictionary idChatDic;

        public ChatLanguageInfo()
        {
            idChatDic = new IntStringDictionary();
        }
    }

    /*********************************************/
    /// <summary>
    /// Elements
    /// </summary>

    [InspectorAddTileAndStyle("默认语言 0-简体中文 1-繁体中文","")]
    public int nowLanguage = 0;

    /// <summary>
    /// Changes only through InitAndSetLanguage with a non-null font; otherwise the previous font
    /// keeps being returned.
    /// </summary>
    [InspectorAddTileAndStyle("当前字体","")]
    [FenvaDexReadOnly]
    public Font nowFont;

    [Space(20f)]
    public List<LanguageDefine> languages;


    /// <summary>
    /// The id is stored without a range check here; an id past the end is reset to 0 by
    /// GetCurrentLanguage during the guide text refresh.
    /// </summary>
    public void InitAndSetLanguage(int languageID,Font dFont=null)
    {
        if (dFont!=null)
        {
            nowFont = dFont;
        }

        nowLanguage = languageID;

        if (NewGuideMgr.instance != null)
        {
            // The guide texts are refreshed only when a NewGuideMgr exists; otherwise the guide
            // keeps the strings it already had.
            NewGuideMgr.instance.guideData.ChangeStrInfo(GetCurrentLanguage().newGuideInfo);
        }
    }

    /// <summary>
    /// With two languages, id 2 fails the check, so nowLanguage is set to 0 and the call returns
    /// false; id 1 is stored and the call returns true.
    /// </summary>
    public bool ChangeLanguage(int languageID)
    {
        if (languageID > languages.Count-1)
        {
            Debug.LogError("没有找到对应的语言ID:"+ languageID +"使用默认语言");
            languageID = 0;
            nowLanguage = languageID;
            return false;
        }

        nowLanguage = languageID;
        return true;
    }
    /// <summary>
    /// Scratch buffer shared by the lookup methods below; each method clears it before use.
    /// </summary>
    private string tempStr;
    public (string, Font) GetTextInfo(string textID,Transform trnasPos=null)
    {
        tempStr = string.Empty;
        // An empty stored value counts as missing, just like an absent key.
        if (!GetCurrentLanguage().strDic.TryGetValue(textID, out tempStr) || string.IsNullOrEmpty(tempStr))
        {
            Debug.LogError("没有找到此文本ID,ID:" + textID + ",语言名称:" + GetCurrentLanguage().languageName + ",请检查！");
            if (trnasPos!=null)
                Debug.LogError("位置：" + HCUtils.GetPath(trnasPos));
            // Returning the id itself means an untranslated key shows up visibly in the UI instead
            // of as blank text.
            return (textID, nowFont);
        }
        else
        {
            return (tempStr,nowFont);
        }
    }

    /// <summary>
    /// 使用按顺序读取动态文本
    /// </summary>
    /// <param name="indexs"></param>
    /// <returns></returns>
    public (string[],Font) GetDynamicText(int[] indexs)
    {
        List<string> strs = new List<string>();
        tempStr = string.Empty;
        // A missing or empty id adds an empty string in its place, so the result keeps the length
        // and order of indexs. For example, [3, 7] with 7 missing gives [text of 3, ""].
        for (int i = 0; i < indexs.Length; i++)
        {
            if (!GetCurrentLanguage().dynamicTextDic.TryGetValue(indexs[i], out tempStr) || string.IsNullOrEmpty(tempStr))
            {
                Debug.LogError(string.Format("没有找到此动态文本ID,ID:{0},语言名称:{1},请检查！",indexs[i], GetCurrentLanguage().languageName));
                tempStr = string.Empty;
            }
            strs.Add(tempStr);
        }

        try
        {
            return (strs.ToArray(),nowFont);
        }
        catch
        {
            return (null,nowFont);
        }
    }

    public (string,Font) GetDynamicText(int index)
    {
        tempStr = string.Empty;
        // Unlike GetTextInfo, a miss here returns an empty string, not the id.
        if (!GetCurrentLanguage().dynamicTextDic.TryGetValue(index, out tempStr) || string.IsNullOrEmpty(tempStr))
        {
            Debug.LogError(string.Format("没有找到此动态文本ID,ID:{0},语言名称:{1},请检查！", index, GetCurrentLanguage().languageName));        
            return (string.Empty,nowFont);
        }

        return (tempStr,nowFont);
    }

    public LanguageDefine GetCurrentLanguage()
    {
        // For example, with two languages and nowLanguage 5, the index is reset to 0 and stays 0
        // for later calls.
        if (nowLanguage > languages.Count -1)
        {
            Debug.LogError("没有找到对应的语言配置 请检查！语言ID:"+ nowLanguage+"  使用默认语言 ID:0 ！");
            nowLanguage = 0;
        }

        return languages[nowLanguage];
    }
    public Font GetCurrentFont()
    {
        return nowFont;
    }
}

/// <summary>
/// These concrete subclasses give Unity a non-generic type, so the dictionaries can be serialized
/// in the asset.
/// </summary>
[System.Serializable]
public class StringStringDictionary : SerializableDictionaryBase<string, string> { }

[System.Serializable]
public class IntStringDictionary : SerializableDictionaryBase<int, string> { }

[System.Serializable]
public class NewGuideDictionary : SerializableDictionaryBase<int, WLocalLizationAsset.NewGuideNdoeInfo> { }
