/*
 * Runs a daily sign-in window. Each sign-in spins a row of up to seven multiplier reels and grants
 * their product as gold; VIP players also get the last reel's value as physical strength. A
 * progress bar and seven milestone rewards track the running sign-in count. InitWindow builds the
 * window once from saved player data and config. SignIn writes every save change first, StartRoll
 * spins and stops the reels, and RollItemCallBack counts the stops until signInCount is reached.
 * Fly then plays the rewards, advances the bar and shows the back button again; OpenWindow and the
 * ad-end handler wire the VIP claim button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class DailyGetWindow_Vip : HallWindowBase
{
    /// <summary>
    /// Looping yoyo scale on the VIP sign, created in Start, resumed on open and paused on close.
    /// </summary>
    private Tween tween;
    /// <summary>
    /// Bar widths, one per entry of signInDaysList at the same index; e.g. reaching 5 days (index
    /// 3) sets the bar to 260. BaseSinIndaysGetProgress can overwrite index 5.
    /// </summary>
    private List<float> progress = new List<float> { 0, 100, 180, 260, 345, 408, 490 };
    private bool isInit;
    /// <summary>
    /// Running gold product shown while coins fly; Fly resets it to 1 so the multiplication starts
    /// fresh.
    /// </summary>
    private int nowGet= 1;
    /// <summary>
    /// Number of reels expected to stop in this sign-in, set in InitButtom to the clamped
    /// continuous days plus one and compared against signStopCount.
    /// </summary>
    private int signInCount;
    private int signStopCount;
    /// <summary>
    /// Product of all reel values from the latest sign-in, already added to gold in SignIn.
    /// </summary>
    private int totalGet;
    /// <summary>
    /// Pulse on the reward text, kept so Bratch can kill a running pulse before starting the next.
    /// </summary>
    private Sequence seq;
    private SignInCFGDataAsset sinInfo;
    private SignInTurnData turnData;
    /// <summary>
    /// Reel values for the current sign-in, filled and shuffled by GetSignInResult and assigned as
    /// the saved last result.
    /// </summary>
    List<int> result=new List<int>();
    List<bool> continueIsGetReward = new List<bool>();
    /// <summary>
    /// Per-milestone flag meaning reached but not yet claimed, set by InitInfo.
    /// </summary>
    List<bool> isCanGetReward = new List<bool> { false, false, false, false, false, false, false };
    /// <summary>
    /// Day counts of the seven milestones; index i matches entry i of awardItem, dayItem and
    /// progress.
    /// </summary>
    List<int> signInDaysList = new List<int> { 1, 2, 3, 5, 7, 15, 30 };
    private int signInDays;
    //顶部
    [InspectorAddTileAndStyleAttribute("转转天数Item")] public  List<SignRollItems> signRollItems = new List<SignRollItems>();
    [InspectorAddTileAndStyleAttribute("转转乘号的Item")] public List<SignRollChengHaoItem> signRollChenghaoItems = new List<SignRollChengHaoItem>();
    [InspectorAddTileAndStyleAttribute("飞的数字管理")] public List<DailySignInFlyItem> flyItems = new List<DailySignInFlyItem>();
    [InspectorAddTileAndStyleAttribute("每日显示的奖励")] public List<DayAwardItem> awardItem = new List<DayAwardItem>();
    [InspectorAddTileAndStyleAttribute("每日日期显示")] public List<DayIconItem> dayItem  =new List<DayIconItem>();

    //底部
    [Space(15),Header("Buttom")]
    [Tooltip("抽奖按钮管理类")] public SignInBtn btn_SinIn;
    [InspectorAddTileAndStyleAttribute("飞的目标位置")] public Transform goldTarget;
    public Transform powerTarget;
    [InspectorAddTileAndStyleAttribute("奖励Txt文本")] public Text txt_Reward;
    public Text txt_PowerReward;
    [Header("Top")]
    [InspectorAddTileAndStyleAttribute("本轮已累积签到天数Txt")] public Text txt_AccumSignDays;
    [InspectorAddTileAndStyleAttribute("进度条")] public Image img_Progress;
    [InspectorAddTileAndStyleAttribute("图片0金币 1体力 2临时工 3待补充")] public Sprite[] sprite_Icon;
    [InspectorAddTileAndStyleAttribute("奖励TC")] public DailyGetShowTC getWindow;
    [InspectorAddTileAndStyleAttribute("蓝底图片")] public Sprite sp_Lan;

    // vip 新增内容
    [InspectorAddTileAndStyleAttribute("Vip标志")] public Transform vipSign_Tran;
    [InspectorAddTileAndStyleAttribute("体力CanvasGroup")] public CanvasGroup canvasGroup_tili;
    [InspectorAddTileAndStyleAttribute("VIP字和领取按钮")] public GameObject[] vipSignChild;
    [InspectorAddTileAndStyleAttribute("领取按钮")] public Button btn_GetTili;
    #region BASE
    private void Start()
    {
        // Loops forever (-1), scaling the VIP sign to 1.2 and back over 1.2 seconds each way.
        tween = vipSign_Tran.DOScale(1.2f, 1.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        // Lets the VIP claim state refresh whenever an ad ends; OnDestroy removes the handler.
        ADMgr.Instance.actionEndADs += FlashSignInAfterBecameVip;
    }

    protected override void OpenWindow()
    {
        base.OpenWindow();
        // Resumes the pulse that CloseWindow paused; a missing tween is skipped.
        if (tween != null && !tween.IsPlaying()) tween.Play();
        if (DataManager.Instance.localSaveStruct.vipDataAsset.BecameVIP == true)
        {
            // 开启保证体力已经完全显示
            canvasGroup_tili.alpha = 1;

            // The claim button appears only for a VIP who has already signed in today but has not
            // claimed the power reward.
            if (DataManager.Instance.localSaveStruct.vipDataAsset.IsGetUnclaimedTili == false && DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily == false)
            {
                HCUtils.Hide(vipSignChild[0]);
                HCUtils.Show(vipSignChild[1]);
                // Listeners are cleared first because this runs on every open, and stacked
                // listeners would each grant the reward on one click.
                btn_GetTili.onClick.RemoveAllListeners();
                btn_GetTili.onClick.AddListener(delegate {
                    Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                    DataManager.Instance.localSaveStruct.vipDataAsset.IsGetUnclaimedTili = true;
                    // 飞动画
                    HCUtils.Hide(vipSignChild[1]);
                    HCUtils.Show(vipSignChild[0]);
                    // Grants the last value of the saved reel result; e.g. a saved result of
                    // [7,5,9] adds 9.
                    DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount += DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult[DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult.Count - 1];
                    HallRoomService.Instance.FlashPsValue(txt_PowerReward.transform.position);
                });
            }
        }

    }
    protected override void CloseWindow()
    {
        base.CloseWindow();
        // Pauses rather than kills, so OpenWindow can resume the same tween.
        tween.Pause();
    }
    protected override void InitWindow()
    {
        // Builds the UI only on the first call; later opens reuse the state left by that build, by
        // SignIn and by the animations.
        if (isInit) return;
        isInit = true;
        sinInfo = CFGMananger.Instance.GetGameCFG<SignInCFGDataAsset>();
        InitTop();
        InitButtom();
    }
    /// <summary>
    /// 打开界面静音
    /// </summary>
    public void BtnCLick_OpenWindow_MuteAudio()
    {
        // Clears the inherited _isPlayOpen flag only for this OpenWindow call, then restores its
        // previous value.
        bool isplay = _isPlayOpen;
        _isPlayOpen = false;
        OpenWindow();
        _isPlayOpen = isplay;
    }
    #endregion
    #region 逻辑
    /// <summary>
    /// 初始化总体状态
    /// </summary>
    private void InitTop()
    {
        InitAccumSignInTxt();
        //存档进度（继续签到的天数）==>根据继续签到天数，生成本轮签到状态
            turnData = CFGMananger.Instance.GetGameCFG<SignInCFGDataAsset>().GetTurnInfo(GetSignInTurn());
            continueIsGetReward = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContineSignInIsGetReward;
            signInDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays;
        // Order matters: InitInfo needs continueIsGetReward and signInDays set above, and
        // InitAwardItem reads the flags that InitInfo sets.
        InitInfo();
        InitAwardItem();
        InitDayItem();
        InitProgress();
    }

    private void InitAccumSignInTxt() {
        var val = CFGMananger.Instance.GetDynamicText(30038);
        txt_AccumSignDays.font = val.font;
        txt_AccumSignDays.text = string.Format("{0}{1}", 
        DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays, val.str);
    }

    /// <summary>
    /// 1_初始化本轮奖励的信息
    /// </summary>
    private void InitInfo()
    {
        for (int i = 0; i < 7; i++)
        {
            // A milestone becomes claimable once the day count reaches it and its claimed flag is
            // still false; e.g. 6 days with nothing claimed marks indices 0 to 3. This loop only
            // sets flags and never clears them.
            if (signInDays >= signInDaysList[i] && continueIsGetReward[i] == false)
            {
                isCanGetReward[i] = true;
            }
        }
    }
    /// <summary>
    /// 2_初始化本轮奖励
    /// </summary>
    private void InitAwardItem()
    {
        var val = CFGMananger.Instance.GetDynamicText(30038);
        // Declared outside the loop, so an item that matches none of the branches keeps the
        // previous item's state, or None for the first item.
        var state = AwardState.None;
        for (int i = 0; i < awardItem.Count; i++)
        {
            if (continueIsGetReward[i] == false && isCanGetReward[i] == true)
                state = AwardState.UnGet;
            else if (continueIsGetReward[i] == true && isCanGetReward[i] == false)
                state = AwardState.Got;
            else if (continueIsGetReward[i] == false && isCanGetReward[i] == false)
                state = AwardState.UnFinish;
            awardItem[i].SetFont(val.font);
            // The turn's reward type picks both the icon in sprite_Icon and the label from
            // BaseIDGetType; GetAwardItemCallBack is passed in as the claim action.
            awardItem[i].InitState(state, i, signInDaysList[i] + val.str,
                sprite_Icon[turnData.rewardType[i]], BaseIDGetType(turnData.rewardType[i]), HCUtils.ConventUnits_W(turnData.rewardCount[i]), GetAwardItemCallBack);
        }
    }
    /// <summary>
    /// 3_初始化本轮日期
    /// </summary>
    private void InitDayItem()
    {
        for (int i = 0; i < dayItem.Count; i++)
        {
            // The second argument is true while the milestone has not been reached yet.
            dayItem[i].InitDayIcon(signInDaysList[i].ToString(), signInDays >= signInDaysList[i] ? false : true);
        }
    }
    /// <summary>
    /// 4_初始化进度条
    /// </summary>
    private void InitProgress()
    {
        // Days between milestones get an interpolated width. A 0 means the count sits on a
        // milestone or outside the interpolated ranges, so the step width below is used instead.
        float posX = BaseSinIndaysGetProgress(signInDays);
        if (posX != 0)
        {
            HCUtils.SetSizeDeltaX(img_Progress.rectTransform, posX);
            return;
        }
        int temp = -1;
        // Searches from the top for the highest milestone reached; e.g. 3 days gives index 2 and
        // width 180, and 40 days gives index 6 and width 490.
        for (int i = signInDaysList.Count - 1; i >= 0; i--)
        {
            if (signInDays >= signInDaysList[i])
            {
                temp = i;
                break;
            }
        }
        // With 0 days no milestone is reached, and index 0 gives a width of 0.
        if (temp == -1) temp = 0;
        HCUtils.SetSizeDeltaX(img_Progress.rectTransform, progress[temp]);
    }
    /// <summary>
    /// 初始化按钮
    /// </summary>
    private void InitButtom()
    {
        // Continuous sign-in days decide how many reels are unlocked; 7 or more counts as full.
        int cntDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        bool _IsFull = cntDays >= 7 ? true : false;
        // Clamped to 6 because there are seven reels, indexed 0 to 6.
        cntDays = Mathf.Clamp(cntDays, 0, 6);
        // One reel per continuous day including today; e.g. 2 prior days gives 3 reels to stop.
        signInCount = cntDays +1;
        signStopCount = 0;

        var val = CFGMananger.Instance.GetDynamicText(30039,
        30040,30041,30038
        );
        btn_SinIn.SetFont(val.font);
        
        if (DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            btn_SinIn.SetBtnState(SignIn, val.texts[0]);
        }
        else
        {
            btn_SinIn.SetBtnState(Signed, val.texts[1]);//"今日签到已完成");
            btn_SinIn.ShowFinishBtn();
            if (!_IsFull)
            {
                // After today's sign-in the saved count already includes today, so one is removed
                // to show the reels that were actually spun. E.g. a saved 3 becomes 2 and unlocks
                // reels 0 to 2. A full count keeps all seven.
                cntDays -= 1;
            }
        }
        //正好＞6 显示的重心情况特殊 继续领取的天数为7 ROLL条数为索引+1
        //转盘
        for (int i = 0; i < cntDays + 1; i++)
        {
            // Reels 0 to cntDays are unlocked, and each unlocked reel after the first also unlocks
            // the multiplication sign item at index i-1.
            signRollItems[i].SetFont(val.font);
            signRollItems[i].SetDays(val.texts[2] + HCUtils.ChineseCapital((i + 1).ToString()) + val.texts[3], false);
            if (i != 0)
                signRollChenghaoItems[i - 1].SetLockState(false);
        }
        for (int i = cntDays + 1; i < 7; i++)
        {
            // The remaining reels and their paired signs are shown locked.
            signRollItems[i].SetFont(val.font);
            signRollItems[i].SetDays(val.texts[2] + HCUtils.ChineseCapital((i + 1).ToString()) + val.texts[3], true);
            signRollChenghaoItems[i - 1].SetLockState(true);
        }

        // Only the last unlocked reel gets the sp_Lan background.
        signRollItems[cntDays].SetDi(sp_Lan);
        for (int i = 0; i < signRollItems.Count; i++)
        {
            // Passes RollItemCallBack so that each reel can report when it stops.
            signRollItems[i].Init(i, RollItemCallBack);
        }

        txt_Reward.text = 0.ToString();
        txt_PowerReward.text = 0.ToString();

        if (!DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)//显示签到结果
        {
            // Already signed today, so the saved reel values and totals are restored instead of
            // the zeros set above.
            List<int> temp = DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult;
            if (temp.Count != 0)
            {
                int totalBeiShu = 1;
                for (int i = 0; i < temp.Count; i++)
                {
                    signRollItems[i].SetNum( temp[i]);
                    // The reward text is the product of the reels, which is the gold granted in
                    // SignIn; e.g. [5,7,9] shows 315.
                    totalBeiShu *= temp[i];
                }
                HCUtils.DLog(totalBeiShu);
                txt_Reward.text = totalBeiShu.ToString();
                // Vip 体力
                if ( DataManager.Instance.localSaveStruct.vipDataAsset.BecameVIP == true)
                    txt_PowerReward.text = temp[temp.Count-1].ToString();
            }
        }
        //奖励飞动画
        for (int i = 0; i < flyItems.Count; i++)
        {
            // Each fly item gets the gold and power targets as the destinations of its flights.
            flyItems[i].Init(goldTarget,powerTarget );
        }
    }
    /// <summary>
    /// 收集每日item的回调
    /// </summary>
    void GetAwardItemCallBack(int index)
    {
        Debug.Log(index + "奖励收集!");
        // Marks this milestone as claimed in the loaded claim list; isCanGetReward is left
        // unchanged.
        continueIsGetReward[index] = true;
        dayItem[index].SetNormalState();
        var val =CFGMananger.Instance.GetDynamicText(30042,30043,30044,30045);
        getWindow.SetFont(val.font);
        // Types 0 to 3 grant gold, physical strength, recruitment count or order count through
        // HallRoomService. Each opens getWindow with the matching icon, label and amount; any
        // other type grants nothing.
        if (turnData.rewardType[index] == 0) { getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]],val.texts[0] , "+" + turnData.rewardCount[index]); ;
            HallRoomService.Instance.ChangeGold(turnData.rewardCount[index], null, true);
        }
        else if (turnData.rewardType[index] == 1)
        { getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], val.texts[1], "+" + turnData.rewardCount[index]);
            HallRoomService.Instance.ChangePhysicalStrength(turnData.rewardCount[index]);
        }
        else if (turnData.rewardType[index] == 2)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], val.texts[2], "+" + turnData.rewardCount[index]);
            HallRoomService.Instance.ChangeRecuritmentCount(turnData.rewardCount[index]);
            Debug.Log("临时工增加");
        }
        else if (turnData.rewardType[index] == 3)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], val.texts[3], "+" + turnData.rewardCount[index]);
            HallRoomService.Instance.ChangeOrderCount(turnData.rewardCount[index]);
            Debug.Log("订单增加！");
        }
    }
    /// <summary>
    /// 签到转动回调
    /// </summary>
    void RollItemCallBack(int i)
    {
        Debug.Log(i + "结束");
        // Runs once per stopped reel, and only the stop that brings the count to signInCount
        // finishes the sign-in. signStopCount is reset only in InitButtom.
        signStopCount++;
        if (signInCount == signStopCount)
        {
            Debug.Log("结束" + totalGet);
            Singleton<AudioSourceManager>.Instance.StopLoopMusic();
            var val = CFGMananger.Instance.GetDynamicText(30046);
            btn_SinIn.SetFont(val.font);
            btn_SinIn.SetBtnState(Signed, val.str);
            btn_SinIn.ShowFinishBtn();
            // The reward flight starts after the last reel has stopped.
            StartCoroutine(Fly());
        }
    }
    /// <summary>
    /// 开始签到
    /// </summary>
    public void SignIn()
    {
        var val = CFGMananger.Instance.GetDynamicText(30037);
        btn_SinIn.SetFont(val.font);
        btn_SinIn.SetBtnState(SignIning ,val.str);//"签到中"
        // Stays hidden until the last gold flight in Fly shows it again.
        HCUtils.Hide(_btnBack.gameObject);
        //统计
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("qiandao_zhudong");
        //存档
        DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = false;
        // Every save change happens here, before any animation, so the saved state does not depend
        // on the animations finishing.
        DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInTime = Singleton<HallTimeService>.Instance.GetCurTimeStamp().ToString();
        // Must run before ContinueSignInDays is incremented below, because the reel count comes
        // from the current number of continuous days.
        totalGet = GetSignInResult();
        DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult = result;
        DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount += totalGet;
        if (DataManager.Instance.localSaveStruct.vipDataAsset.BecameVIP == true)
        {
            // The VIP bonus is the last reel value after shuffling. Setting IsGetUnclaimedTili
            // keeps OpenWindow from offering the claim button again today.
            DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount += result[result.Count-1];
            DataManager.Instance.localSaveStruct.vipDataAsset.IsGetUnclaimedTili = true;
        }
        // SignInToTalDays also feeds GetSignInTurn, which subtracts one once today's sign-in is
        // done.
        DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays += 1;
        DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays += 1;
        DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays += 1; //新增
        InitAccumSignInTxt();
        StartCoroutine(StartRoll());
    }
    /// <summary>
    /// 开始转动
    /// </summary>
    IEnumerator StartRoll()
    {
        // Reels start 0.2 s apart, spin for one more second, then stop 0.25 s apart in the same
        // order. E.g. three reels start at 0, 0.2 and 0.4 s and stop at 1.6, 1.85 and 2.1 s.
        Singleton<AudioSourceManager>.Instance.PlayRollAudio();
        for (int i = 0; i < result.Count; i++)
        {
           
            signRollItems[i].StartRoll(result[i].ToString());
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1f);
        for (int i =0; i < result.Count; i++)
        {
            StopRoll(i);
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// 抽奖飞
    /// </summary>
    IEnumerator Fly( )
    {
        // VIP part first: the last reel's power flies, and after 0.6 s the power text counts up
        // from 0 over 0.5 s, then the power flash plays. The gold part begins 0.8 s after the
        // count starts.
        if ( DataManager.Instance.localSaveStruct.vipDataAsset.BecameVIP == true) {
            // 开启体力飞
            int temp = 0;
            int vipIndex = result.Count - 1;
            flyItems[vipIndex].PowerFly(result[vipIndex]);
            yield return new WaitForSeconds(0.6f);
            DOTween.To(() => temp, x => temp = x, result[vipIndex], .5f).OnUpdate(() => {
                txt_PowerReward.text = temp.ToString();
            })
            .OnComplete(() => {
                // 数字动画结束飞体力
                HallRoomService.Instance.FlashPsValue( txt_PowerReward.transform.position);
            });
            yield return new WaitForSeconds(0.8f);
        }

        // Each gold flight's callback multiplies the running product; e.g. reels [5,7,9] show 5,
        // then 35, then 315.
        nowGet = 1;
        for (int i = 0; i < result.Count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            if ( i != result.Count-1 ) {
                // The loop variable is copied because a C# for-loop variable is shared across
                // iterations, and the callback runs after the loop has moved on.
                int temp = i;
                flyItems[i].GoldFly(result[i], delegate {
                    nowGet *= result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                });
            }
            else {
                int temp = i;
                // The last flight also flashes the gold value. Its second callback advances the
                // progress bar and shows the back button again.
                flyItems[i].GoldFly(result[i], delegate {
                    nowGet *= result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                // 添加金币结束的时候 添加金币闪闪 ---> 飞的结算
                HallRoomService.Instance.FlashGoldVlaue(txt_Reward.transform.position);
                }, delegate {
                    // Reads the day count that SignIn incremented.
                    signInDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays;
                    int tempNum =  HCUtils.GetFirstNumIndexInList(signInDaysList, signInDays); 
                    // When the helper's result is not -1, it is used as a milestone index: the bar
                    // tweens to that step width, then that day item and award item turn claimable.
                    if (tempNum != -1)
                    {
                        float temp1 = img_Progress.rectTransform.sizeDelta.x;
                        DOTween.To(() => temp1, x => temp1 = x, progress[tempNum], .5f).OnUpdate(() => {
                            HCUtils.SetSizeDeltaX(img_Progress.rectTransform, temp1);
                        }).OnComplete(()=> {
                            dayItem[tempNum].SetCanGetState();
                            awardItem[tempNum].SetCanGetState();
                        });
                    }
                    else
                    {
                        float temp1 = img_Progress.rectTransform.sizeDelta.x;
                        float targetPosx = 0;
                        // Otherwise the bar tweens over 0.2 s to the interpolated width; a count
                        // that is not interpolated gives a target width of 0.
                        targetPosx = BaseSinIndaysGetProgress(signInDays);
                        DOTween.To(() => temp1, x => temp1 = x, targetPosx, .2f).OnUpdate(() => {
                            HCUtils.SetSizeDeltaX(img_Progress.rectTransform, temp1);
                        });
                    }
                    HCUtils.Show(_btnBack.gameObject);
                });
            }
        }
    }

    void StopRoll(int index)
    {
        signRollItems[index].EndRoll();
    }

    /// <summary>
    /// 签到中
    /// </summary>
    void SignIning()
    {
        Debug.Log("签到中");
    }
    /// <summary>
    /// 今日签到已完成
    /// </summary>
    void Signed()
    {
        Debug.Log("今日已签到");

    }
    #endregion

    #region 计算
    /// <summary>
    /// 获取本轮奖励存档数据
    /// </summary>
    private int GetSignInTurn()
    {
        // The turn is total sign-ins divided by 30. Once today's sign-in is done the total
        // includes today, so one is removed first. E.g. with a total of 30, the turn is 1 before
        // signing and (30-1)/30 = 0 after.
        if (DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
            return DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays / 30;
        else
            return (DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays - 1) / 30;
    }

    /// <summary>
    /// 获取签到结果
    /// </summary>
    private int GetSignInResult()
    {
        result.Clear();
        int a = 0;
        // Read before SignIn increments it, so 0 prior continuous days gives one reel.
        int cntDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        cntDays = Mathf.Clamp(cntDays, 0, 6);
        // At 5 and 6 continuous days the values come from a random preset in day6List or day7List
        // instead of random rolls.
        if (cntDays == 5 || cntDays == 6)
        {
            if (cntDays == 5)
            {
                List<int> temp = sinInfo.day6List[UnityEngine.Random.Range(0, sinInfo.day6List.Count)].dayInfo;
                for (int i = 0; i < temp.Count; i++)
                {
                    result.Add(temp[i]);
                }
            }
            else
            {
                List<int> temp = sinInfo.day7List[UnityEngine.Random.Range(0, sinInfo.day7List.Count)].dayInfo;
                for (int i = 0; i < temp.Count; i++)
                {
                    result.Add(temp[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < cntDays + 1; i++)
            {
                // Unity's integer Random.Range excludes the maximum, so each value is 5 to 9.
                a = UnityEngine.Random.Range(5, 10);
                result.Add(a);
            }
        }
        // The product is taken before the shuffle. Order does not change it, but it decides which
        // value ends up last and so the VIP power amount.
        a = 1;
        for (int i = 0; i < result.Count; i++)
        {
            a *= result[i];
        }
        HCUtils.ShuffleList(result);
        Debug.Log("最终结果:"+ a);

        HCUtils.DLog(result);
                
        return a;
    }
 
    /// <summary>
    /// Ids other than 0, 1 and 2 all map to the fourth text.
    /// </summary>
    private string BaseIDGetType(int id)
    {
        var val = CFGMananger.Instance.GetDynamicText(30042, 30043, 30044, 30045);
        if (id == 0) return val.texts[0];
        else if (id == 1) return val.texts[1];
        else if(id==2) return val.texts[2];
        else return val.texts[3];
    }
    /// <summary>
    /// 闪
    /// </summary>
    private void Bratch()
    {
        // Kills an unfinished pulse so the new one does not run alongside it.
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        Singleton<AudioSourceManager>.Instance.PlayScaleNumAudio();
        // The pulse scales to 1.35 over 0.18 s, then back to 1 over 0.1 s.
        seq.Append( txt_Reward.transform.DOScale(1.35f, 0.18f));
        seq.Append( txt_Reward.transform.DOScale(1f, 0.1f));
    }
    /// <summary>
    /// 获取签到的时候图标的sizeWidth
    /// </summary>
    private float BaseSinIndaysGetProgress(int signInDays) {
        float posX = 0;
        // Day 4 lies midway between 180 and 260 (220), and day 6 gives 302.5. Days 8 to 14 spread
        // from 345 to 408 (day 10 gives 372), and days 16 to 29 from 443 to 490 (day 22 gives
        // 466.5). Every other count returns 0.
        if (signInDays == 4) posX = (progress[3] - progress[2]) / 2.0f + progress[2];
        else if (signInDays == 6) posX = (progress[4] - progress[3]) / 2.0f + progress[3];
        else if (signInDays > 7 && signInDays < 15) posX = (((float)signInDays - 7) / 7.0f) * (progress[5] - progress[4]) + progress[4];
        else if (signInDays > 15 && signInDays < 30) {
            // Writes 443 into progress[5] for the rest of the object's life, so later step lookups
            // for the 15-day milestone also use 443.
            progress[5] = 443.0f;
            posX = (((float)signInDays - 15) / 14.0f) * (progress[6] - progress[5]) + progress[5]; 
        }
        return posX;
    }
    #endregion

    #region Vip
    /// <summary>
    /// Ad-end handler for a VIP who has signed in today and whose AlreadySeeAdsCount is exactly 30.
    /// It shows the power value from the saved result and wires the same claim button as
    /// OpenWindow, without checking IsGetUnclaimedTili.
    /// </summary>
    public void FlashSignInAfterBecameVip() {

        // 如果签到了 就刷新
        if ( DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily == false && 
            DataManager.Instance.localSaveStruct.vipDataAsset.BecameVIP == true &&
            DataManager.Instance.localSaveStruct.vipDataAsset.AlreadySeeAdsCount == 30 ) {
            // 开启保证体力已经完全显示
            canvasGroup_tili.alpha = 1;
            // Uses the last saved reel value, the same amount that the claim adds.
            txt_PowerReward.text = DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult[DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult.Count - 1].ToString();
            HCUtils.Hide(vipSignChild[0]);
            HCUtils.Show(vipSignChild[1]);
            btn_GetTili.onClick.RemoveAllListeners();
            btn_GetTili.onClick.AddListener(delegate {
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                DataManager.Instance.localSaveStruct.vipDataAsset.IsGetUnclaimedTili = true;
                // 飞动画
                HCUtils.Hide(vipSignChild[1]);
                HCUtils.Show(vipSignChild[0]);
                DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount += DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult[DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult.Count - 1];
                HallRoomService.Instance.FlashPsValue(txt_PowerReward.transform.position);
            });
        }
    }

    private void OnDestroy() {
        // Removes the handler added in Start.
        ADMgr.Instance.actionEndADs -= FlashSignInAfterBecameVip;
    }
    #endregion
}
