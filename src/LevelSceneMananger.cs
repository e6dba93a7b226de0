/*
 * Sets up and then serves a single level scene. Awake asynchronously loads the shared
 * "LevelCommonRes" prefab. Only when that load succeeds does it instantiate the prefab, read level
 * data, initialise the scene's sub-managers in a fixed order, report an entry event and start
 * background music. After that the singleton acts as a facade: chat bubbles are parented to a mid
 * or top world canvas, achievement flags are read from the list held by AtMgr, and relative IDs
 * are converted to absolute ones with levelID. Sub-managers are located lazily on first access and
 * cached in private fields.
 */
using DG.Tweening;
using ALBEZA.Mobile.Platform;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static LevelNameDic;


/// <summary>
/// Singleton scene controller. ReadData, InitAllGameData, PlayLevelBg, the audio methods and
/// StartSCTSGuide are virtual, so a subclass can change steps of the load-complete chain without
/// replacing Awake.
/// </summary>
public class LevelSceneMananger : MonoSingleton<LevelSceneMananger>
{
    [FenvaDexReadOnly]
    public int levelID;    //小关卡ID

    /// <summary>
    /// Stays empty until ReadData runs inside the prefab-load callback, so reads made before the
    /// load completes see "".
    /// </summary>
    public string levelStr = "";

    [InspectorLabelChange("场景是否完成(未完成使用敦煌数据)", true)]
    [SerializeField] protected bool isSceneComplete = true;

    [InspectorLabelChange("成就对话是否开启本地化", true)]
    [SerializeField] protected bool isATUseLocalizationData=true;

    [InspectorLabelChange("是否读表获取成就配置", true)]
    [SerializeField] protected bool isUSetAtInfoData=true;

    [InspectorLabelChange("人物对话是否开启本地化", true)]
    [SerializeField] protected bool isChatUseLocalizationData = true;
    public bool GetIsUseChatLocalizationData() 
    {
        return isChatUseLocalizationData;
    }

    [InspectorLabelChange("是否开启测试弹窗功能", true)]
    [SerializeField] protected bool isTestTC;

    /// <summary>
    /// The cache fields below start null and are filled by the matching properties. Because each
    /// property re-checks for null, a destroyed component (which Unity reports as null) is searched
    /// for again on the next access.
    /// </summary>
    private PassCollectBox collectBox;
    private ATBaseMananger atMgr;
    private ChatMananger chatMgr;
    private CollectManangerNew collectMgr;
    private SceneGamePanelMananger gamePanelMgr;
    private ChatElementMananger elementMgr;
    private RecommendBox recommendBoxMgr;
    private AudioDataSource audioSource;
    private HelpFind helpFindMgr;

    #region PreLoad

    /// <summary>
    /// Assigned in Awake. AddLevelCommomHandel subscribes to this handle, so it must not be called
    /// before Awake has run.
    /// </summary>
    protected AsyncOperationHandle<GameObject> _levlecommonObjHander;
    #endregion

    protected override void Awake()
    {
        // base.Awake runs first so the singleton base is set up before anything else. Localization
        // observers are cleared here, before the prefab request, so observers registered later
        // during level init are not removed.
        base.Awake();
        LocalizationController.ClearAllLObserver();
      

        levelID = GetNowCityID(0);

        if (!isSceneComplete)
        {
            levelID = 0;
        }

        // Everything that depends on the level comes after this load completes, not within Awake
        // itself.
        _levlecommonObjHander= LoadAssetService.LoadPerfab("LevelCommonRes");


        _levlecommonObjHander.Completed += (AsyncOperationHandle<GameObject> handle) => 
        {
            // On a failed load the whole init chain (data, managers, statistics, music) is
            // skipped, and nothing is logged.
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {

                GameObject _displayGameObj = GameObject.Instantiate(_levlecommonObjHander.Result);
                // The prefab's first two children must each carry a Canvas. GetChild throws if
                // there are fewer than two, and GetComponent returns null if a child has no
                // Canvas.
                _displayGameObj.transform.GetChild(0).GetComponent<Canvas>().worldCamera = Camera.main;
                _displayGameObj.transform.GetChild(1).GetComponent<Canvas>().worldCamera = Camera.main;

                // Order matters: ReadData fills levelStr before the managers initialise, and
                // PlayLevelBg comes last because it uses AudioSource, which InitAllGameData
                // initialises first.
                ReadData();
                InitAllGameData();
                MonoSingleton<StatisticsMgr>.Instance.SetEvent("ditu_in", levelID.ToString());
                PlayLevelBg();

            }
        };

        
    }


    /// <summary>
    /// Runs independently of the async load and uses only levelID, which Awake has already set. The
    /// join count is updated only for IDs 0 through 60 inclusive; for example, levelID 61 skips it.
    /// The main camera must have a TouchElementContentController, or the last line throws.
    /// </summary>
    protected virtual void Start()
    {
        if (levelID >= 0 && levelID <= 60)
        {
            MonoSingleton<DataManager>.instance.localSaveStruct.StatisticsDataAsset.AddPlayerJoinCityCount(levelID);

        }

        Camera.main.GetComponent<TouchElementContentController>().newGuideStartLimited = true; ;
    }

    /// <summary>
    /// Returns on the first unfinished entry in AtMgr.isAcieveFinish. Only when every entry is
    /// true, which includes an empty list, does it report "jnp_jrcs" with
    /// AlReadyCityPlayCount[levelID]. Any exception, such as a null AtMgr or an index out of range,
    /// is caught and only logged.
    /// </summary>
    public void JudgeIsAllSouGet()
    {
        try
        {
            for (int i = 0; i < AtMgr.isAcieveFinish.Count; i++)
            {
                if (!AtMgr.isAcieveFinish[i]) return;
            }

            //埋点数据统计上报
            if (levelID >= 0 && levelID <= 60)
            {
                MonoSingleton<StatisticsMgr>.Instance.SetEvent("jnp_jrcs", MonoSingleton<DataManager>.instance.localSaveStruct.StatisticsDataAsset.AlReadyCityPlayCount[levelID].ToString());
            }
        }
        catch
        {
            Debug.LogError("埋点出错！");
        }

    }

    #region 成就功能


    /// <summary>
    /// Searched scene-wide with FindObjectOfType, which returns the first match when several exist.
    /// </summary>
    protected ATBaseMananger AtMgr
    {
        get
        {
            if (atMgr == null)
            {
                atMgr = FindObjectOfType<ATBaseMananger>();
            }

            return atMgr;
        }
    }

    public PassCollectBox CollectBox
    {
        get
        {
            if (collectBox == null)
            {
                collectBox = FindObjectOfType<PassCollectBox>();
            }

            return collectBox;
        }
    }

    /// <summary>
    /// Uses GetComponent, so ChatMananger must sit on this same GameObject. ElementMgr follows the
    /// same rule for ChatElementMananger.
    /// </summary>
    protected ChatMananger ChatMgr
    {
        get
        {
            if (chatMgr == null)
            {
                chatMgr = GetComponent<ChatMananger>();
            }

            return chatMgr;
        }
    }

    public CollectManangerNew CollectMgr
    {
        get
        {
            if (collectMgr == null)
            {
                collectMgr = FindObjectOfType<CollectManangerNew>();
            }

            return collectMgr;
        }
    }

    protected SceneGamePanelMananger GamePanelMgr
    {
        get
        {
            if (gamePanelMgr == null)
            {
                gamePanelMgr = FindObjectOfType<SceneGamePanelMananger>();
            }

            return gamePanelMgr;
        }
    }

    protected ChatElementMananger ElementMgr
    {
        get
        {
            if(elementMgr == null)
            {
                elementMgr = GetComponent<ChatElementMananger>();
            }

            return elementMgr;
        }
    }

    public ChatElementMananger GetChatElementManager()
    {
        return ElementMgr;
    }

    public RecommendBox RecommendBoxMgr
    {
        get
        {
            if (recommendBoxMgr == null)
            {
                recommendBoxMgr = FindObjectOfType<RecommendBox>();
            }

            return recommendBoxMgr;
        }
    }

    protected AudioDataSource AudioSource
    {
        get
        {
            if (audioSource == null)
            {
                audioSource = FindObjectOfType<AudioDataSource>();
            }

            return audioSource;
        }
    }

    protected HelpFind HelpFindMgr
    {
        get
        {
            if (helpFindMgr == null)
            {
                helpFindMgr = FindObjectOfType<HelpFind>();
            }

            return helpFindMgr;
        }
    }

    /// <summary>
    /// levelStr comes from the LevelInfo of the data entry keyed by levelID.
    /// </summary>
    protected virtual void ReadData()
    {
        levelStr = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(levelID).LevelInfo;
    }

    /// <summary>
    /// Each property resolves its manager here on first use. If a component is missing, a
    /// NullReferenceException stops every later Init call in this list. CollectMgr is keyed by the
    /// active scene's name, not by levelID.
    /// </summary>
    protected virtual void InitAllGameData()
    {
        AudioSource.Init();
        HelpFindMgr.Init();
        GamePanelMgr.Init(isTestTC);
        CollectBox.Init();
        CollectMgr.InitLevelData(SceneManager.GetActiveScene().name);
        ElementMgr.InitElememt();
        AtMgr.GetDataAndInit(isATUseLocalizationData,isUSetAtInfoData);
        ChatMgr.Init();
        RecommendBoxMgr.Init();
    }


    /// <summary>
    /// Both branches take a model from the same pool and differ only in which canvas transform they
    /// pass.
    /// </summary>
    public ATShowNameModel GetNameModel(bool isTop)
    {
        if (isTop)
        {
            return MonoSingleton<PoolManager>.Instance.atShowNameEffect.Get<ATShowNameModel>(ChatModelTopTran);
        }

        return MonoSingleton<PoolManager>.Instance.atShowNameEffect.Get<ATShowNameModel>(ChatModelMidTran);
    }

    Transform chatModelMidTran;

    /// <summary>
    /// The leading "/" restricts GameObject.Find to root objects. If the canvas is missing, Find
    /// returns null and .transform throws.
    /// </summary>
    public Transform ChatModelMidTran
    {
        get
        {
            if (chatModelMidTran == null)
            {
                chatModelMidTran = GameObject.Find("/Canvas_Game_World_200").transform;
            }

            return chatModelMidTran;
        }
    }

    Transform chatModelTopTran;

    /// <summary>
    /// Same lookup for the top canvas. Click_OpenGamePanel shows this canvas and CloseGamePanel
    /// hides it.
    /// </summary>
    public Transform ChatModelTopTran
    {
        get
        {
            if (chatModelTopTran == null)
            {
                chatModelTopTran = GameObject.Find("/Canvas_Game_World_400").transform;
            }

            return chatModelTopTran;
        }
    }

    /// <summary>
    /// isTop picks the top or mid ChatMgr call. Only the mid call receives target; strLimit,
    /// colorIndex and offset pass through on both paths.
    /// </summary>
    public void ShowNormalChat_AutoRecycle(string _chatStr, Vector3 _chatPos, bool isTop, TweenCallback chatEnd, Transform target = null, int strLimit = 8,int colorIndex=0, ChatOffset offset = ChatOffset.mid) 
    {
        if (isTop)
        {
            ChatMgr.ShowNormalChat_AutoRecycle_Top(_chatStr, _chatPos, ChatModelTopTran, chatEnd,strLimit,colorIndex,offset); 
        }
        else
        {
            ChatMgr.ShowNormalChat_AutoRecycle_Mid(_chatStr, _chatPos, ChatModelMidTran, chatEnd ,target,strLimit,colorIndex, offset);
        } 
        
    }

    /// <summary>
    /// Called by CloseGamePanel, so top bubbles are closed whenever the game panel closes.
    /// </summary>
    protected void CloseAllTopNormalChat()
    {
        ChatMgr.CloseAllTopChatModel();
    }

    /// <summary>
    /// Same ChatMgr method on both paths; only the parent canvas differs.
    /// </summary>
    public void ShowATDisappearChat(string _chatStr, Vector3 _chatPos, bool isTop, TweenCallback chatEnd)
    {
        if (isTop)
        {
            ChatMgr.ShowATDisAppearChat(_chatStr, _chatPos, ChatModelTopTran, chatEnd);

        }
        else
        {
            ChatMgr.ShowATDisAppearChat(_chatStr, _chatPos, ChatModelMidTran, chatEnd);
        }
        
    }

    /// <summary>
    /// Sets the element's sprite sortingOrder before showing the panel: 500 for top, 220 for mid.
    /// The order is not restored here, so the element keeps the new value afterward.
    /// </summary>
    public ATTaskRewardModel ShowATaskRewardPanel(AT_TaskBase info, Vector3 _chatPos, AT_CollectElement _element, bool isTop, TweenCallback chatEnd = null,ChatOffset offset = ChatOffset.left)
    {

        if (isTop)
        {
            _element.ElementContent.SprteR.sortingOrder = 500;


            return ChatMgr.ShowTaskRewardChatPanel(info, _chatPos, _element, ChatModelTopTran, chatEnd, offset);

        }
        else
        {
            _element.ElementContent.SprteR.sortingOrder = 220;

            return ChatMgr.ShowTaskRewardChatPanel(info, _chatPos, _element, ChatModelMidTran, chatEnd, offset);
        }


    }

    /// <summary>
    /// isTop defaults to false, so callers that omit it get the mid canvas.
    /// </summary>
    public ATTriggerChatModel GetIssueTaskChat(bool isTop = false)
    {
        if (isTop)
        {
            return ChatMgr.GetIssueTaskChat(ChatModelTopTran);
        }
        else
        {
            return ChatMgr.GetIssueTaskChat(ChatModelMidTran);
        }
    }

    #endregion

    /// <summary>
    /// The callback runs only if the prefab load succeeded; on failure it is silently dropped.
    /// </summary>
    public virtual void AddLevelCommomHandel(System.Action aa)
    {
        _levlecommonObjHander.Completed += (AsyncOperationHandle<GameObject> handle) =>
        {
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                aa?.Invoke();
            }
        };
    }

    #region OtherData==========================
    public void ChangeIsSeeAdvState(bool f)
    {
      
      
    }

    /// <summary>
    /// true opens the backpack and false closes it.
    /// </summary>
    public void ChangeBackPackShowState(bool f)
    {
        if (f)
        {
            CollectBox.OpenBackPack();
        }
        else
        {
            CollectBox.CloseBackPack();
        }
    }
    /// <summary>
    /// The relative ID is first converted to an absolute index with levelID, and that index is used
    /// to read souvenirCost from _SouvenirCfgs.
    /// </summary>
    public int BaseIDGetAchieveMoney(int relativeID)
    {
        int _absoulteID = HCUtils.ConvertToAbsoluteID(relativeID, levelID);
        return MonoSingleton<CFGMananger>.instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[_absoulteID].souvenirCost;
    }
    /// <summary>
    /// This and the next two getters index AtMgr's collections directly with a relative ID. None of
    /// them handles an out-of-range ID.
    /// </summary>
    public Sprite BaseIDGetAchieveSprite(int id)
  {       
       
        return AtMgr.sprite_Achieve[id];
    }
    public Sprite BaseIDGetIssueHead(int id)
    {

        return AtMgr.sprite_HeadIcon[id];
    }
    public AT_TaskBase BaseIDGetAT(int id)
    {
        return AtMgr.baseItems[id];
    }
    public bool GetAchieveIsAchieving(int index)
    {
        return CollectBox.GetIsAchieving(index);
    }
    public bool GetAchievingIsComplete(int index)
    {
        return CollectBox.GetAchieveIsFinishAll(index);
    }

    /// <summary>
    /// Updates the in-memory flag by relative ID, then records the matching absolute ID in the
    /// persistence data.
    /// </summary>
    public void BaseIDSetAchieveIsComplete(int id,bool f=true)
    {
        AtMgr.isAcieveFinish[id] = f;

        MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(HCUtils.ConvertToAbsoluteID(id, levelID));
    }


    /// <summary>
    /// On any exception, this logs and returns entry 0's value instead. For example, id 5 with
    /// three entries returns isAcieveFinish[0]. If the list is empty, the fallback throws as well.
    /// </summary>
    public bool BaseIDGetAchieveIsComplete(int id)
    {
        try
        {
            return AtMgr.isAcieveFinish[id];
        }
        catch
        {
            Debug.LogError("未找到纪念品是否完成信息！id:"+id);
            return AtMgr.isAcieveFinish[0];
        }
    } 

    /// <summary>
    /// ToArray returns a new array, so changing it does not alter AtMgr's flags.
    /// </summary>
    public bool[] GetATAchieveIsCompleteInfo()
    {
        return AtMgr.isAcieveFinish.ToArray();
    }


    public bool IsCanTriggerAchieve(int achieveID)
    {
        return AtMgr.IsCanContinue(achieveID);
    }

    public  string GetTriggerLimitStr()
    {
        return AtMgr.RandomFindStr();
    }

    public void JudgeIsATHideTMark()
    {
        AtMgr.JudgeIsTriggerMax();
    }

    public EffectType GetEffectType()
    {
       return AtMgr.effect;
    }

    public Color GetSouNameColor()
    {
        return AtMgr.nameColor;
    }
    #endregion

    #region Collect

    public Sprite BaseIdGetCollectSprite(int id)
    {
        return CollectMgr.BaseIdGetCollectSprite(id);
    }

    #endregion

    #region GameControl
    /// <summary>
    /// Three gates must pass in turn: the persistent ad flag for the absolute ID, CollectBox
    /// reporting the achievement as in progress, and isShowTipsFindEffect on its task data.
    /// Elements flagged with isShowTipsEffect are then split into top or normal effects. After
    /// that, any extra effectObjs are split by isTopEffect.
    /// </summary>
    public void OpenFindEffect( int achieveID)
    {
        int _absoulteID = HCUtils.ConvertToAbsoluteID(achieveID, levelID);

        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeAdv(_absoulteID))
        {
            if (GetAchieveIsAchieving(achieveID))
            {
                AT_TaskBase fuelsInfo = BaseIDGetAT(achieveID);

                if (fuelsInfo != null && fuelsInfo.isShowTipsFindEffect)
                {
                    MonoSingleton<ATShowEffectMgr>.Instance.Init();

                    for (int i = 0; i < fuelsInfo.ATelements.Count; i++)
                    {
                        if (fuelsInfo.ATelements[i].isShowTipsEffect)
                        {
                            if (!fuelsInfo.ATelements[i].isTopElement)
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetEffect(fuelsInfo.ATelements[i].MainObj, fuelsInfo.ATelements[i]);
                            }
                            else
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetTopEffect(fuelsInfo.ATelements[i].MainObj);
                            }
                        }
                    }

                    
                    if (fuelsInfo.effectObjs.Length > 0)
                    {
                        for (int i = 0; i < fuelsInfo.effectObjs.Length; i++)
                        {
                            if (!fuelsInfo.effectObjs[i].isTopEffect)
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetEffect(fuelsInfo.effectObjs[i]);
                            }
                            else
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetTopEffect(fuelsInfo.effectObjs[i]);
                            }
                        }


                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                Debug.Log(achieveID + "没有在进行中不播放寻物光效");
            }
        }
        else
        {
            Debug.Log(achieveID+"没有看广告不播放寻物光效！");
        }
    }

    /// <summary>
    /// Uses the same gates as OpenFindEffect, but applies effects only to ATelements and leaves
    /// effectObjs untouched.
    /// </summary>
    void OpenAllFindEffect(int achieveID)
    {
        int _absoulteID = HCUtils.ConvertToAbsoluteID(achieveID, levelID);

        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeAdv(_absoulteID))
        {
            if (GetAchieveIsAchieving(achieveID))
            {
                AT_TaskBase fuelsInfo = BaseIDGetAT(achieveID);

                if (fuelsInfo != null && fuelsInfo.isShowTipsFindEffect)
                {
                    MonoSingleton<ATShowEffectMgr>.Instance.Init();

                    for (int i = 0; i < fuelsInfo.ATelements.Count; i++)
                    {
                        if (fuelsInfo.ATelements[i].isShowTipsEffect)
                        {
                            if (!fuelsInfo.ATelements[i].isTopElement)
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetEffect(fuelsInfo.ATelements[i].MainObj, fuelsInfo.ATelements[i]);
                            }
                            else
                            {
                                MonoSingleton<ATShowEffectMgr>.Instance.SetTopEffect(fuelsInfo.ATelements[i].MainObj);
                            }
                        }
                    }

                    return;
                }
            }
            else
            {
                Debug.Log(achieveID + "没有在进行中不播放寻物光效");
            }
        }
        else
        {
            Debug.Log(achieveID + "没有看广告不播放寻物光效！");
        }
    }

    /// <summary>
    /// Shows the top canvas along with the game. CloseGamePanel reverses this.
    /// </summary>
    public void Click_OpenGamePanel(int gameID)
    {
        GamePanelMgr.OpenGame(gameID);
        HCUtils.Show(ChatModelTopTran);
    }

    public void CloseGamePanel()
    {

        HCUtils.Hide(ChatModelTopTran);
        CloseAllTopNormalChat();
    }

    /// <summary>
    /// Reads the collectBox field directly, which is set only after CollectBox has been accessed,
    /// as InitAllGameData does.
    /// </summary>
    public void PreFinishGame()
    {
        collectBox.PreFinishGame();
    }


    /// <summary>
    /// Same dependency on collectBox having been filled through the CollectBox property.
    /// </summary>
    public bool JuageIsGameOver()
    {
        return collectBox.isGameEnd;
    }

    /// <summary>
    /// Loads the scene stored under key -1 in LevleNameDictionary.
    /// </summary>
    public void BackHome()
    {
        MonoSingleton<SceneTranslation>.instance.LoadScene(LevleNameDictionary[-1]);
    }
    #endregion

    #region Audio
    protected virtual void PlayLevelBg()
    {
        // Plays the clip named "clip_bg" from AudioSource as the level background.
        AudioSourceManager.Instance.PlayLevelBg(AudioSource.GetClip("clip_bg"));
    }

    public virtual void PlayLevelAudio(string clipName)
    {
        AudioSourceManager.Instance.PlayEffectAduio(AudioSource.GetClip(clipName));
    }

    /// <summary>
    /// Volume defaults to 1 and looping defaults to true.
    /// </summary>
    public virtual void PlayLoopAudio(string clipName,float _volue=1f,bool isLoop=true)
    {
        AudioSourceManager.Instance.PlayLoopMusic(AudioSource.GetClip(clipName), _volue, isLoop);
    }

    #endregion

    #region HelpFind


    public void HelpFind(ElementContent target)
    {
        HelpFindMgr.Find(target);
    }
    #endregion


    /// <summary>
    /// Inverse of GetSouAbsoulteID; both use levelID.
    /// </summary>
    public int GetSouRelativeID(int absoulteID)
    {
        return HCUtils.ConvertToRelativeID(absoulteID, levelID);
    }

    public int GetSouAbsoulteID(int ralativeID)
    {
        return HCUtils.ConvertToAbsoluteID(ralativeID, levelID);
    }

    #region NEWGUIDESTART

    /// <summary>
    /// Empty hook that subclasses can override.
    /// </summary>
    public virtual void StartSCTSGuide()
    {

    }


    /// <summary>
    /// Guide 15 starts only if NewGuideMgr exists and the flag is false. The flag is set only in
    /// the guide's completion callback, so a guide that never calls back runs again next time.
    /// </summary>
    public void StartSeeVedioGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstSeeVideo_Special)
            {
                NewGuideMgr.instance.StartGuide(15, () =>
                {
                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstSeeVideo_Special = true;
                });
            }
        }
    }


    #endregion
    void SendJson()
    {
        Dictionary<string, string> UserInfo = new Dictionary<string, string>();  //参数
    }

    void GetJson()
    {
    }
}
