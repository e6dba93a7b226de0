/*
 * Builds and caches one UI panel per kind of level event, such as countdown, success, failure,
 * settlement or confirmation. Every getter follows the same path: on first use it instantiates the
 * assigned prefab, parents it under this object, resets its RectTransform and scale, and caches
 * both the GameObject and its panel component. Later calls reuse the cached instance and move it
 * to the end of the sibling list so it draws above the other panels under this parent. Getters
 * never hide or deactivate anything, so callers own showing and closing the returned panel.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Each region pairs a public prefab slot set in the Inspector with a private cached instance and
/// its component; the cache field is what marks a panel as created.
/// </summary>
public class LevelCommonEffectMgr : MonoSingleton<LevelCommonEffectMgr>
{
    #region 战利品
    /// <summary>
    /// Must be assigned before the first call, because the getter instantiates it without checking.
    /// </summary>
    public GameObject souvenirGotTC_YJPref;
    /// <summary>
    /// Unity's overloaded equality makes this compare equal to null once the object is destroyed,
    /// so a destroyed panel is rebuilt on the next call instead of being reused.
    /// </summary>
    private GameObject souvenirGotTC_Obj;
    private SouvenirGotTC souvenirGotTC_Service;
    /// <summary>
    /// Plays the achievement sound on every call, both on first creation and on reuse, because the
    /// audio call sits before the cache check.
    /// </summary>
    public SouvenirGotTC GetSouvemirGotTC_YJTc()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioGetAchievementProp();
        // A null cache means either the panel was never created or it has been destroyed since;
        // both cases take the creation branch.
        if (souvenirGotTC_Obj == null)
        {
            souvenirGotTC_Obj = Instantiate(souvenirGotTC_YJPref);
            // SetParent keeps world position, rotation and scale by default, so the local values
            // below are reset only after parenting, or the panel would carry offsets from where
            // the prefab was spawned.
            souvenirGotTC_Obj.transform.SetParent(transform);
            // A zero anchoredPosition3D puts the panel's pivot exactly on its anchor reference
            // point inside this parent.
            souvenirGotTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // A zero sizeDelta makes the rect exactly as large as the area between its anchors, so
            // with stretched anchors the panel fills this parent.
            souvenirGotTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            // Undoes any scale change from parenting under a scaled canvas; for example, a parent
            // at scale 0.5 would otherwise leave the panel at local scale 2.
            souvenirGotTC_Obj.transform.localScale = Vector3.one;
            // The prefab is expected to carry a SouvenirGotTC on its root; the reuse branch
            // dereferences this cached reference directly.
            souvenirGotTC_Service = souvenirGotTC_Obj.GetComponent<SouvenirGotTC>();
        }
        else
        {
            // Moving to the last sibling draws this panel above every other child of this object,
            // which matters when another panel was created after it.
            souvenirGotTC_Service.transform.SetAsLastSibling();
        }
        // The same component instance comes back on each call, so any state it kept from an
        // earlier showing is still there.
        return souvenirGotTC_Service;
    }
    #endregion

    #region 倒计时
    public GameObject countTimeStartTC_YJPref;
    private GameObject countTimeStartTC_Obj;
    private CountTimeStartTC countTimeStartTC_Service;
    /// <summary>
    /// Plays the countdown sound on every call before the cache check, so asking for the panel
    /// twice plays the sound twice.
    /// </summary>
    public CountTimeStartTC GetCountTimeStartTC_YJTc()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioCountDown();
        if (countTimeStartTC_Obj == null)
        {
            countTimeStartTC_Obj = Instantiate(countTimeStartTC_YJPref);
            countTimeStartTC_Obj.transform.SetParent(transform);
            countTimeStartTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            countTimeStartTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            countTimeStartTC_Obj.transform.localScale = Vector3.one;
            // The prefab is expected to carry a CountTimeStartTC on its root, which the reuse
            // branch reads through this field.
            countTimeStartTC_Service = countTimeStartTC_Obj.GetComponent<CountTimeStartTC>();
        }
        else
        {
            countTimeStartTC_Service.transform.SetAsLastSibling();
        }
        return countTimeStartTC_Service;
    }
    #endregion

    #region 游戏成功提示
    public GameObject challangeSucTC_YJPref;
    private GameObject challangeSucTC__Obj;
    private ChallangeSucTC challangeSucTC__Service;
    /// <summary>
    /// The success sound plays on every call, reused or new, ahead of the lookup.
    /// </summary>
    public ChallangeSucTC GetChallangeSucTC_YJTc()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioGameSuc();
        // Note the double underscore in this region's field names; they are separate from any
        // single-underscore fields.
        if (challangeSucTC__Obj == null)
        {
            challangeSucTC__Obj = Instantiate(challangeSucTC_YJPref);
            challangeSucTC__Obj.transform.SetParent(transform);
            challangeSucTC__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            challangeSucTC__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            challangeSucTC__Obj.transform.localScale = Vector3.one;
            challangeSucTC__Service = challangeSucTC__Obj.GetComponent<ChallangeSucTC>();
        }
        else
        {
            challangeSucTC__Service.transform.SetAsLastSibling();
        }
        return challangeSucTC__Service;
    }
    #endregion


    #region 游戏失败提示
    public GameObject challangeFailTC_YJPref;
    private GameObject challangeFailTC__Obj;
    private ChallangeFailTC challangeFailTC__Service;
    /// <summary>
    /// The failure sound plays on every call, reused or new, ahead of the lookup.
    /// </summary>
    public ChallangeFailTC GetChallangeFailTC_YJTc()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioGameFail();
        if (challangeFailTC__Obj == null)
        {
            challangeFailTC__Obj = Instantiate(challangeFailTC_YJPref);
            challangeFailTC__Obj.transform.SetParent(transform);
            challangeFailTC__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            challangeFailTC__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            challangeFailTC__Obj.transform.localScale = Vector3.one;
            challangeFailTC__Service = challangeFailTC__Obj.GetComponent<ChallangeFailTC>();
        }
        else
        {
            challangeFailTC__Service.transform.SetAsLastSibling();
        }
        return challangeFailTC__Service;
    }
    #endregion

    #region 战斗场景签到有仓库字样
    public GameObject signInWareHouseTC_YJPref;
    private GameObject signInWareHouseTC__Obj;
    private SignInWareHouseTC signInWareHouseTC__Service;
    /// <summary>
    /// Unlike the four getters above, this one and every getter below play no sound; only the
    /// cached panel is created or brought forward.
    /// </summary>
    public SignInWareHouseTC GetSignInWareHouseTC_YJTc()
    {
        if (signInWareHouseTC__Obj == null)
        {
            // Instantiated with no parent first, then moved under this object and reset below.
            signInWareHouseTC__Obj = Instantiate(signInWareHouseTC_YJPref);
            signInWareHouseTC__Obj.transform.SetParent(transform);
            signInWareHouseTC__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            signInWareHouseTC__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            signInWareHouseTC__Obj.transform.localScale = Vector3.one;
            signInWareHouseTC__Service = signInWareHouseTC__Obj.GetComponent<SignInWareHouseTC>();
        }
        else
        {
            signInWareHouseTC__Service.transform.SetAsLastSibling();
        }
        return signInWareHouseTC__Service;
    }
    #endregion

    #region 结算面板
    public GameObject settlementResultTC_YJPref;
    private GameObject settlementResultTC__Obj;
    private SettlementResultTC settlementResultTC__Service;
    /// <summary>
    /// Same create-or-raise path; the explicit this.transform refers to the same transform as in
    /// the getters above.
    /// </summary>
    public SettlementResultTC GetSettlementResultTC_YJTc()
    {
        if (settlementResultTC__Obj == null)
        {
            settlementResultTC__Obj = Instantiate(settlementResultTC_YJPref);
            settlementResultTC__Obj.transform.SetParent(this.transform);
            settlementResultTC__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            settlementResultTC__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            settlementResultTC__Obj.transform.localScale = Vector3.one;
            settlementResultTC__Service = settlementResultTC__Obj.GetComponent<SettlementResultTC>();
        }
        else
        {
            settlementResultTC__Service.transform.SetAsLastSibling();
        }
        return settlementResultTC__Service;
    }
    #endregion

    #region 结局时提示是否确认选择
    public GameObject preFinishGameISSure_YJPref;
    private GameObject preFinishGameISSure__Obj;
    private PreFinishGameISSureTC preFinishGameISSure__Service;
    /// <summary>
    /// Returns the confirmation panel; bringing it to the front on reuse keeps it above the
    /// settlement or other panels already open under this parent.
    /// </summary>
    public PreFinishGameISSureTC GetPreFinishGameIsSure_YJTc()
    {
        if (preFinishGameISSure__Obj == null)
        {
            preFinishGameISSure__Obj = Instantiate(preFinishGameISSure_YJPref);
            preFinishGameISSure__Obj.transform.SetParent(this.transform);
            preFinishGameISSure__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            preFinishGameISSure__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            preFinishGameISSure__Obj.transform.localScale = Vector3.one;
            preFinishGameISSure__Service = preFinishGameISSure__Obj.GetComponent<PreFinishGameISSureTC>();
        }
        else
        {
            preFinishGameISSure__Service.transform.SetAsLastSibling();
        }
        return preFinishGameISSure__Service;
    }

    #endregion

    #region 结局提示某些场景战利品仍未获得
    public GameObject preFinishGame_SouIsNotGet_IssueTC_YJPref;
    private GameObject preFinishGame_SouIsNotGet_IssueTC__Obj;
    private PreFinishGame_SouIsNotGet_IssueTC preFinishGame_SouIsNotGet_IssueTC__Service;
    /// <summary>
    /// Same create-or-raise pattern for a prompt that is independent of the confirmation panel;
    /// both can exist at once under this parent, each with its own cache.
    /// </summary>
    public PreFinishGame_SouIsNotGet_IssueTC GetPreFinishGame_SouIsNotGet_IssueTC()
    {
        if (preFinishGame_SouIsNotGet_IssueTC__Obj == null)
        {
            preFinishGame_SouIsNotGet_IssueTC__Obj = Instantiate(preFinishGame_SouIsNotGet_IssueTC_YJPref);
            preFinishGame_SouIsNotGet_IssueTC__Obj.transform.SetParent(this.transform);
            preFinishGame_SouIsNotGet_IssueTC__Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            preFinishGame_SouIsNotGet_IssueTC__Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            preFinishGame_SouIsNotGet_IssueTC__Obj.transform.localScale = Vector3.one;
            preFinishGame_SouIsNotGet_IssueTC__Service = preFinishGame_SouIsNotGet_IssueTC__Obj.GetComponent<PreFinishGame_SouIsNotGet_IssueTC>();
        }
        else
        {
            preFinishGame_SouIsNotGet_IssueTC__Service.transform.SetAsLastSibling();
        }
        return preFinishGame_SouIsNotGet_IssueTC__Service;
    }
    #endregion

    #region 游戏失败是否开启广告
    public GameObject failIsAddTimeTC_Pref;
    private GameObject failIsAddTimeTC_Obj;
    private FailIsAddTimeTC failIsAddTimeTC_Service;
    /// <summary>
    /// Same create-or-raise pattern; the prefab field here lacks the _YJ suffix, so Inspector
    /// bindings must use this exact name.
    /// </summary>
    public FailIsAddTimeTC GetFailIsAddTimeTC_YJTc()
    {
        if (failIsAddTimeTC_Obj == null)
        {
            failIsAddTimeTC_Obj = Instantiate(failIsAddTimeTC_Pref);
            failIsAddTimeTC_Obj.transform.SetParent(this.transform);
            failIsAddTimeTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            failIsAddTimeTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            failIsAddTimeTC_Obj.transform.localScale = Vector3.one;
            failIsAddTimeTC_Service = failIsAddTimeTC_Obj.GetComponent<FailIsAddTimeTC>();
        }
        else
        {
            failIsAddTimeTC_Service.transform.SetAsLastSibling();
        }
        return failIsAddTimeTC_Service;
    }
    #endregion
    /// <summary>
    /// Declared outside any region but follows the same prefab, instance and component triple.
    /// </summary>
    public GameObject sucTellTC_Pref;
    private GameObject sucTellTC_Obj;
    private SucTellTC sucTellTC_Service;
    public SucTellTC GetSucTellTC()
    {
        if (sucTellTC_Obj == null)
        {
            sucTellTC_Obj = Instantiate(sucTellTC_Pref);
            sucTellTC_Obj.transform.SetParent(this.transform);
            sucTellTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            sucTellTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            sucTellTC_Obj.transform.localScale = Vector3.one;
            sucTellTC_Service = sucTellTC_Obj.GetComponent<SucTellTC>();
        }
        else
        {
            // Raises the cached GameObject rather than going through the component; both refer to
            // the same object, since the component was read from it at creation.
            sucTellTC_Obj.transform.SetAsLastSibling();
        }
        return sucTellTC_Service;
    }

    #region 失败后重玩
    public GameObject gameAgainTC_Pref;
    private GameObject gameAgainTC_Obj;
    private GameAgainTC gameAgainTC_Service;
    /// <summary>
    /// Same create-or-raise pattern; the first call builds it, later calls move it to the front.
    /// </summary>
    public GameAgainTC GetGameAgainTC_YJTc()
    {
        if (gameAgainTC_Obj == null)
        {
            gameAgainTC_Obj = Instantiate(gameAgainTC_Pref);
            gameAgainTC_Obj.transform.SetParent(this.transform);
            gameAgainTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            gameAgainTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            gameAgainTC_Obj.transform.localScale = Vector3.one;
            gameAgainTC_Service = gameAgainTC_Obj.GetComponent<GameAgainTC>();
        }
        else
        {
            gameAgainTC_Service.transform.SetAsLastSibling();
        }
        return gameAgainTC_Service;
    }
    #endregion

    #region 集章本关卡
    public GameObject handBookTC_Level_Pref;
    private GameObject handBookTC_Level_Obj;
    private HandBookTC_Level handBookTC_Level_Service;
    /// <summary>
    /// Same pattern; HandBookTC_Level must sit on the prefab root, as GetComponent searches only
    /// that object.
    /// </summary>
    public HandBookTC_Level GetHandBookTC_LevelTC()
    {
        if (handBookTC_Level_Obj == null)
        {
            handBookTC_Level_Obj = Instantiate(handBookTC_Level_Pref);
            handBookTC_Level_Obj.transform.SetParent(this.transform);
            handBookTC_Level_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            handBookTC_Level_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            handBookTC_Level_Obj.transform.localScale = Vector3.one;
            handBookTC_Level_Service = handBookTC_Level_Obj.GetComponent<HandBookTC_Level>();
        }
        else
        {
            handBookTC_Level_Service.transform.SetAsLastSibling();
        }
        return handBookTC_Level_Service;
    }
    #endregion
    #region 按键搜集信息
    public GameObject collectInfoTC_Level_Pref;
    private GameObject collectInfoTC_Level_Obj;
    private CollectInfoTC_Level collectInfoTC_Level_Service;
    /// <summary>
    /// Same pattern; creation happens once, and each later call only reorders the sibling list.
    /// </summary>
    public CollectInfoTC_Level GetCollectInfoTC_LevelTC()
    {
        if (collectInfoTC_Level_Obj == null)
        {
            collectInfoTC_Level_Obj = Instantiate(collectInfoTC_Level_Pref);
            collectInfoTC_Level_Obj.transform.SetParent(this.transform);
            collectInfoTC_Level_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            collectInfoTC_Level_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            collectInfoTC_Level_Obj.transform.localScale = Vector3.one;
            collectInfoTC_Level_Service = collectInfoTC_Level_Obj.GetComponent<CollectInfoTC_Level>();
        }
        else
        {
            collectInfoTC_Level_Service.transform.SetAsLastSibling();
        }
        return collectInfoTC_Level_Service;
    }
    #endregion
    #region 搜集本关卡战利品
    public GameObject souInfoTC_Level_Pref;
    private GameObject souInfoTC_Level_Obj;
    private SouInfoTC_Level souInfoTC_Level_Service;
    /// <summary>
    /// Same pattern; the returned component keeps whatever it was last showing, so callers should
    /// refresh it after getting it.
    /// </summary>
    public SouInfoTC_Level GetSouInfoTC_LevelTC()
    {
        if (souInfoTC_Level_Obj == null)
        {
            souInfoTC_Level_Obj = Instantiate(souInfoTC_Level_Pref);
            souInfoTC_Level_Obj.transform.SetParent(this.transform);
            souInfoTC_Level_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            souInfoTC_Level_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            souInfoTC_Level_Obj.transform.localScale = Vector3.one;
            souInfoTC_Level_Service = souInfoTC_Level_Obj.GetComponent<SouInfoTC_Level>();
        }
        else
        {
            souInfoTC_Level_Service.transform.SetAsLastSibling();
        }
        return souInfoTC_Level_Service;
    }
    #endregion
    /// <summary>
    /// Declared outside any region; follows the same triple of prefab, instance and component.
    /// </summary>
    public GameObject recommCountIsAddTC_Pref;
    private GameObject recommCountIsAddTC_Obj;
    private RecommCountIsAddTC recommCountIsAddTC_Service;
    /// <summary>
    /// Same create-or-raise pattern with no sound; the final getter in this class.
    /// </summary>
    public RecommCountIsAddTC GetRecommCountIsAddTC()
    {
        if (recommCountIsAddTC_Obj == null)
        {
            recommCountIsAddTC_Obj = Instantiate(recommCountIsAddTC_Pref);
            recommCountIsAddTC_Obj.transform.SetParent(this.transform);
            recommCountIsAddTC_Obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            recommCountIsAddTC_Obj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            recommCountIsAddTC_Obj.transform.localScale = Vector3.one;
            recommCountIsAddTC_Service = recommCountIsAddTC_Obj.GetComponent<RecommCountIsAddTC>();
        }
        else
        {
            // Puts this panel last among the siblings so it renders over anything created after
            // its first showing.
            recommCountIsAddTC_Service.transform.SetAsLastSibling();
        }
        return recommCountIsAddTC_Service;
    }
}
