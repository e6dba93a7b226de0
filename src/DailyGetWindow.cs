/*
 * Runs the daily sign-in window. It has two parts: a row of up to seven rolling number slots for
 * the current streak, and a milestone track that pays rewards at accumulated sign-in days.
 * InitWindow builds both parts once from the sign-in config and the saved player data. Pressing
 * the button runs SignIn, which saves the new counts and then starts StartRoll. Each slot that
 * stops reports to RollItemCallBack, and when all of today's slots have stopped, Fly animates the
 * gold and power gains and moves the progress bar. The shared fields result, signInCount,
 * signStopCount and nowGet carry state between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Linq;

public class DailyGetWindow : HallWindowBase
{

    #region 排行版弹窗

    [InspectorAddTileAndStyle("转转天数Item")]
    public List<SignRollItems> signRollItems = new List<SignRollItems>();


    [InspectorAddTileAndStyle("转转乘号的Item")]
    public List<SignRollChengHaoItem> signRollChenghaoItems = new List<SignRollChengHaoItem>();

    [InspectorAddTileAndStyle("飞的数字管理")]
    public List<DailySignInFlyItem> flyItems = new List<DailySignInFlyItem>();

    [InspectorAddTileAndStyle("每日显示的奖励")]
    public List<DayAwardItem> awardItem = new List<DayAwardItem>();

    [SpaceAttribute(15f)]
    [Header("Buttom")]
    [Tooltip("抽奖按钮管理类")]
    public SignInBtn btn_SinIn;

    [InspectorAddTileAndStyle("飞的目标位置")]
    public Transform goldTarget;
    public Transform powerTarget;

    [InspectorAddTileAndStyle("奖励Txt文本")]
    public Text txt_Reward;
    public Text txt_PowerReward;

    [InspectorAddTileAndStyle("每日日期显示")]
    public List<DayIconItem> dayItem = new List<DayIconItem>();

    [Header("Top")]
    [InspectorAddTileAndStyle("本轮已累积签到天数Txt")]
    public Text txt_AccumSignDays;

    [InspectorAddTileAndStyle("进度条")]
    public Image img_Progress;
    private bool isInit;

    [InspectorAddTileAndStyle("图片0金币 1体力 2临时工 3待补充")]
    public Sprite[] sprite_Icon;

    [InspectorAddTileAndStyle("奖励TC")]
    public DailyGetShowTC getWindow;

    [InspectorAddTileAndStyle("蓝底图片")]
    public Sprite sp_Lan;

    /// <summary>
    /// Bar widths for the seven milestones, in the same order as signInDaysList; index 0 (width 0)
    /// is also the fallback when no milestone has been reached.
    /// </summary>
    private List<float> progress = new List<float>() { 0f, 100f, 180f, 260f, 345f, 408f, 490f };

    /// <summary>
    /// Number of slots rolled today, which is the clamped streak plus one (1..7). RollItemCallBack
    /// compares this against the stop count.
    /// </summary>
    private int signInCount;
    /// <summary>
    /// Counts the slots that have reported a finished roll; it is reset only in InitButtom.
    /// </summary>
    private int signStopCount;
    //总获得的金币体力
    private int totalGet;

    private Sequence seq;
    /// <summary>
    /// Running product shown in txt_Reward while the gold numbers fly in; it starts at 1 so the
    /// first multiplication yields that first number.
    /// </summary>
    private int nowGet = 1;

    private SignInCFGDataAsset sinInfo;

    //抽中的结果
    private List<int> result = new List<int>();

    private SignInTurnData turnData;

    /// <summary>
    /// Per-milestone "already claimed" flags taken from player data; InitInfo and InitAwardItem
    /// read indices 0..6 from it.
    /// </summary>
    private List<bool> continueIsGetReward = new List<bool>();

    /// <summary>
    /// Per-milestone "reached but not yet claimed" flags, filled in by InitInfo.
    /// </summary>
    private List<bool> isCanGetReward = new List<bool>() { false, false, false, false, false, false, false };

    private int signInDays;

    /// <summary>
    /// Accumulated sign-in days at which each milestone reward unlocks; index i pairs with
    /// progress[i], dayItem[i] and awardItem[i].
    /// </summary>
    private List<int> signInDaysList = new List<int>() { 1, 2, 3, 5, 7, 15, 30 };


    #endregion

    protected override void OpenWindow()
    {
        base.OpenWindow();
    }
    protected override void InitWindow()
    {
        // Setup runs only the first time, so later opens keep the existing state.
        if (isInit) return;
        isInit = true;

        sinInfo = CFGMananger.Instance.GetGameCFG<SignInCFGDataAsset>();
        InitTop();
        InitButtom();
    }

    public void BtnCLick_OpenWindow_MuteAudio()
    {
        // Opens the window with _isPlayOpen cleared, then puts back the previous value so later
        // opens are unaffected.
        bool temp = this._isPlayOpen;
        this._isPlayOpen = false;
        OpenWindow();
        this._isPlayOpen = temp;
    }

    /// <summary>
    /// 用于顶部:签到按钮回调
    ///  显示累积签到日期和奖励
    /// </summary>
    public void SignIn()
    {
        // Switches the button to the claim text with a handler that only logs, so a second press
        // during the roll does not run SignIn again.
        var btnInfo = CFGMananger.Instance.GetDynamicText((int)DynamicText.领取);
        btn_SinIn.SetFont(btnInfo.Item2);
        btn_SinIn.SetBtnState(new UnityAction(SignIning), btnInfo.Item1);

        // The back button stays hidden until Fly's last callback shows it again.
        HCUtils.Hide(this._btnBack.gameObject);

        StatisticsMgr.Instance.SetEvent("qiandao_zhudong");

        //已领取状态(每日签到状态，今日的签到）
        DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = false;
        DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInTime = HallTimeService.Instance.GetCurTimeStamp().ToString();
        // GetSignInResult must run before ContinueSignInDays is incremented, because it reads the
        // streak as it stood before today.
        totalGet = GetSignInResult();
        //累积签到金币
        DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult = result;
        DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount = totalGet + DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount;
        // Power gained is the last number in the shuffled result. Gold is the product of all the
        // numbers, so for 6, 8, 5 that is 240 gold and 5 power.
        DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = result[result.Count - 1] + DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount;

        //本轮连续签到天数（本轮30天）断签时，置0
        DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays + 1;
        //总签到数（金币体力的计算 30 弃用）
        DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays + 1;
        //累积签到天数（勿成就）
        DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays += 1;

        // Refreshes the header text, since SignInDays was just increased.
        InitAccumSignInTxt();

        StartCoroutine(StartRoll());
    }

    /// <summary>
    /// Starts each slot rolling toward its target number 0.2 s apart, waits one second, then stops
    /// them in order 0.25 s apart. Each stop reports back through RollItemCallBack.
    /// </summary>
    IEnumerator StartRoll()
    {
        Singleton<AudioSourceManager>.Instance.PlayRollAudio();

        for (int i = 0; i < this.result.Count; i++)
        {
            SignRollItems item = this.signRollItems[i];
            var temp = result[i];
            item.StartRoll(temp.ToString());
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < this.result.Count; i++)
        {
            this.StopRoll(i);
            yield return new WaitForSeconds(0.25f);
        }
    }


    #region 飞金币

    /// <summary>
    /// The power number flies first from the last fly item, and a counter tweens txt_PowerReward up
    /// to that value. After that, one gold number flies in every 0.5 s.
    /// </summary>
    IEnumerator Fly()
    {
        int count = 0;
        int temp2 = this.result.Count - 1;
        flyItems[temp2].PowerFly(result[temp2]);
        yield return new WaitForSeconds(0.6f);

        DOTween.To(() => count, x => count = x, this.result[temp2], 0.5f).OnUpdate(() =>
                  {
                      txt_PowerReward.text = count.ToString();
                  }).OnComplete(() =>
    {
        MonoSingleton<HallRoomService>.Instance.FlashPsValue(txt_PowerReward.transform.position);
    });

        yield return new WaitForSeconds(0.8f);

        // Each gold arrival multiplies nowGet by its number, so for 6, 8, 5 the text reads 6, 48,
        // then 240, with a scale punch each time.
        nowGet = 1;
        for (int i = 0; i < this.result.Count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            if (i != this.result.Count - 1)
            {
                int temp = i;
                flyItems[temp].GoldFly(result[temp], () =>
                {
                    nowGet = nowGet * result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                });
            }
            else
            {
                int temp = i;

                // The last gold number also takes a second callback. That callback updates the
                // progress bar and shows the back button again.
                flyItems[temp].GoldFly(result[temp], () =>
                {
                    nowGet = nowGet * result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                    MonoSingleton<HallRoomService>.Instance.FlashGoldVlaue(txt_Reward.transform.position);
                }, () =>
                {
                    signInDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays;

                    // If the helper returns a milestone index (not -1), the bar tweens to that
                    // milestone's width and then marks its day icon and award as claimable.
                    // Otherwise the bar tweens to the in-between width.
                    int index = HCUtils.GetFirstNumIndexInList(signInDaysList, signInDays);
                    if (index != -1)
                    {
                        float temp1 = img_Progress.rectTransform.sizeDelta.x;
                        DOTween.To(() => temp1, x => temp1 = x, progress[index], 0.5f).OnUpdate(() =>
                   {
                       HCUtils.SetSizeDeltaX(img_Progress.rectTransform, temp1);
                   }).OnComplete(() =>
                {
                    dayItem[index].SetCanGetState();
                    awardItem[index].SetCanGetState();
                });


                    }
                    else
                    {
                        // Used when the new total falls between milestones. For 10 days this gives
                        // 345 + 3/7 × (408 − 345) ≈ 372.
                        float temp1 = img_Progress.rectTransform.sizeDelta.x;
                        float temp2 = 0;
                        temp2 = BaseSinIndaysGetProgress(signInDays);
                        DOTween.To(() => temp1, x => temp1 = x, temp2, 0.2f).OnUpdate(() =>
                         {
                             HCUtils.SetSizeDeltaX(img_Progress.rectTransform, temp1);
                         });
                    }

                    HCUtils.Show(this._btnBack.gameObject);
                });
            }
        }
    }

    #endregion

    void StopRoll(int index)
    {
        this.signRollItems[index].EndRoll();
    }

    void SignIning()
    {
        Debug.Log("签到中");

    }
    void Signed()
    {
        Debug.Log("今日已签到");
    }


    /// <summary>
    /// 初始化窗口上半部
    /// </summary>
    private void InitTop()
    {
        InitAccumSignInTxt();

        // The config turn is chosen from the total sign-in count (see GetSignInTurn).
        turnData = CFGMananger.Instance.GetGameCFG<SignInCFGDataAsset>().GetTurnInfo(GetSignInTurn());

        continueIsGetReward = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContineSignInIsGetReward;

        //获取签到天数
        signInDays = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays;

        // InitInfo must run before InitAwardItem, which reads the isCanGetReward flags it sets.
        InitInfo();
        InitAwardItem();
        InitDayItem();
        InitProgress();
    }

    /// <summary>
    /// 初始化左下角奖励预览
    /// </summary>
    private void InitAwardItem()
    {
        var btnInfo = CFGMananger.Instance.GetDynamicText((int)DynamicText.天);
        AwardState state = AwardState.None;
        // state is declared outside the loop, and the claimed-and-claimable combination matches no
        // branch. InitInfo never sets claimable for a claimed milestone, so that combination does
        // not come up.
        for (int i = 0; i < this.awardItem.Count; i++)
        {
            if (!continueIsGetReward[i] && isCanGetReward[i])
            {
                state = AwardState.UnGet;
            }
            else if (continueIsGetReward[i] && !isCanGetReward[i])
            {
                state = AwardState.Got;
            }
            else if (!continueIsGetReward[i] && !isCanGetReward[i])
            {
                state = AwardState.UnFinish;
            }

            awardItem[i].SetFont(btnInfo.Item2);
            this.awardItem[i].InitState(state, i, signInDaysList[i] + btnInfo.Item1, sprite_Icon[turnData.rewardType[i]], BaseIDGetType(turnData.rewardType[i]), HCUtils.ConventUnits_W(turnData.rewardCount[i]), GetAwardItemCallBack);
        }

    }

    /// <summary>
    /// 初始化右下角进度
    /// </summary>
    private void InitDayItem()
    {
        for (int i = 0; i < this.dayItem.Count; i++)
        {
            // The second argument is true while the milestone is still ahead of the accumulated
            // days, for example true for 15 and 30 when signInDays is 10.
            this.dayItem[i].InitDayIcon(this.signInDaysList[i].ToString(), signInDays >= this.signInDaysList[i] ? false : true);
        }
    }
    /// <summary>
    /// 上方文本累积签到天数
    /// </summary>
    private void InitAccumSignInTxt()
    {
        var btnInfo = CFGMananger.Instance.GetDynamicText((int)DynamicText.天);
        this.txt_AccumSignDays.font = btnInfo.Item2;
        this.txt_AccumSignDays.text = DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInDays + btnInfo.Item1;
    }



    /// <summary>
    /// Marks a milestone claimable once accumulated days reach it and it has not been claimed. With
    /// 5 days and nothing claimed, indices 0 to 3 become claimable.
    /// </summary>
    private void InitInfo()
    {
        //初始化领取奖励状态
        for (int i = 0; i < 7; i++)
        {
            if (signInDays >= signInDaysList[i] && !continueIsGetReward[i])
            {
                isCanGetReward[i] = true;
            }
        }
    }
    /// <summary>
    /// 初始化进度条
    /// </summary>
    private void InitProgress()
    {
        // A nonzero value means signInDays lies between milestones. Zero (for exactly 1, 2, 3, 5,
        // 7, 15, 30, for 0, or above 30) falls through to the width of the highest milestone
        // reached.
        float temp2 = BaseSinIndaysGetProgress(signInDays);
        if (temp2 != 0)
            HCUtils.SetSizeDeltaX(this.img_Progress.rectTransform, temp2);
        else
        {
            // Searches from the top for the highest milestone reached. With none reached (0 days),
            // the width of progress[0] is used.
            int tempIndex = -1;
            for (int i = signInDaysList.Count - 1; i >= 0; i--)
            {
                if (signInDays >= signInDaysList[i])
                {
                    tempIndex = i;
                    break;
                }
            }
            if (tempIndex == -1)
            {
                tempIndex = 0;
            }
            HCUtils.SetSizeDeltaX(this.img_Progress.rectTransform, this.progress[tempIndex]);
        }
    }

    /// <summary>
    /// 初始化下方按钮状态
    /// </summary>
    private void InitButtom()
    {

        //null过，初始化7天
        int signInCount = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        //抽到完成的状态 0 还可以抽 7 完成
        bool isEnd = (signInCount >= 7) ? true : false;
        //1-索引
        signInCount = Mathf.Clamp(signInCount, 0, 6);
        // The local signInCount is the streak clamped to 0..6, and isEnd records a streak of seven
        // or more.
        this.signInCount = signInCount + 1;
        this.signStopCount = 0;
        var dayCount = CFGMananger.Instance.GetDynamicText((int)DynamicText.签到领取, (int)DynamicText.签到已领取, (int)DynamicText.第, (int)DynamicText.天);
        btn_SinIn.SetFont(dayCount.Item2);
        // Today's slot is index signInCount, so a streak of 3 means the day-4 slot is shown as
        // today.
        if (DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            //显示签到按钮
            btn_SinIn.SetBtnState(new UnityAction(this.SignIn), dayCount.Item1[0]);
        }
        else
        {
            //已签到
            btn_SinIn.SetBtnState(new UnityAction(this.Signed), dayCount.Item1[1]);
            btn_SinIn.ShowFinishBtn();
            if (!isEnd)
            {
                // After signing in, the streak already includes today. Stepping back one keeps
                // today's slot as the last unlocked one: a streak of 3 unlocks slots 0 to 2. With
                // isEnd it stays 6, so all seven slots stay unlocked.
                signInCount = signInCount - 1;
            }
        }
        // Unlocks slots 0..signInCount, together with the multiplication sign before each slot
        // after the first. The loop after this locks the rest.
        for (int i = 0; i < signInCount + 1; i++)
        {
            this.signRollItems[i].SetFont(dayCount.Item2);
            this.signRollItems[i].SetDays(dayCount.Item1[2] + (i + 1).ToString().ChineseCapital() + dayCount.Item1[3], false);
            if (i != 0)
            { this.signRollChenghaoItems[i - 1].SetLockState(false); }
        }

        for (int i = signInCount + 1; i < 7; i++)
        {
            this.signRollItems[i].SetFont(dayCount.Item2);
            this.signRollItems[i].SetDays(dayCount.Item1[2] + (i + 1).ToString().ChineseCapital()+dayCount.Item1[3], true);
            this.signRollChenghaoItems[i - 1].SetLockState(true);
        }

        // The blue background marks today's slot.
        this.signRollItems[signInCount].SetDi(sp_Lan);

        // Each slot gets its index and the stop callback that drives RollItemCallBack.
        for (int i = 0; i < this.signRollItems.Count; i++)
        {
            this.signRollItems[i].Init(i, RollItemCallBack);
        }

        txt_Reward.text = 0.ToString();
        txt_PowerReward.text = 0.ToString();
        if (!DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            // If the user already signed in today, the saved numbers are restored into the slots.
            // The texts show their product as gold and the last number as power, so 7, 9 shows 63
            // and 9.
            var temp = DataManager.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult;

            //刷新roll数字
            int nowPy = 1;
            if (temp.Count != 0)
            {
                for (int i = 0; i < temp.Count; i++)
                {
                    signRollItems[i].SetNum(temp[i]);
                    nowPy = nowPy * temp[i];
                }

                HCUtils.DLog(nowPy);
                txt_Reward.text = nowPy.ToString();
                txt_PowerReward.text = temp[temp.Count - 1].ToString();
            }
        }

        for (int i = 0; i < flyItems.Count; i++)
        {
            flyItems[i].Init(goldTarget, powerTarget);
        }
    }


    /// <summary>
    /// Called when a milestone award is claimed. It marks the milestone as claimed, shows the popup
    /// with the icon, name and "+count", and then applies the reward according to its type.
    /// </summary>
    private void GetAwardItemCallBack(int index)
    {
        Debug.Log(index + "奖励收集!");
        continueIsGetReward[index] = true;
        dayItem[index].SetNormalState();
        var awardStr = CFGMananger.Instance.GetDynamicText((int)DynamicText.金币, (int)DynamicText.体力,(int)DynamicText.临时工,(int)DynamicText.详单);
        this.getWindow.SetFont(awardStr.Item2);
        if (this.turnData.rewardType[index] == (int)NormalAwardType.金币)
        {
            getWindow.OpenWindow(this.sprite_Icon[this.turnData.rewardType[index]], awardStr.Item1[(int)NormalAwardType.金币], "+" + this.turnData.rewardCount[index]);
            //金币

            MonoSingleton<HallRoomService>.Instance.ChangeGold(this.turnData.rewardCount[index]);
        }
        else if (this.turnData.rewardType[index] == (int)NormalAwardType.体力)
        {
            this.getWindow.OpenWindow(this.sprite_Icon[this.turnData.rewardType[index]], awardStr.Item1[(int)NormalAwardType.体力], "+" + this.turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangePhysicalStrength(this.turnData.rewardCount[index]);
        }
        else if (this.turnData.rewardType[index] == (int)NormalAwardType.临时工)
        {
            this.getWindow.OpenWindow(this.sprite_Icon[this.turnData.rewardType[index]], awardStr.Item1[(int)NormalAwardType.临时工], "+" + this.turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangeRecuritmentCount(this.turnData.rewardCount[index]);
            Debug.Log("临时工增加");
        }
        else if (this.turnData.rewardType[index] == (int)NormalAwardType.订单)
        {
            this.getWindow.OpenWindow(this.sprite_Icon[this.turnData.rewardType[index]], awardStr.Item1[(int)NormalAwardType.订单], "+" + this.turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangeOrderCount(this.turnData.rewardCount[index]);
            Debug.Log("订单增加！");
        }
    }
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="i"></param>
    private void RollItemCallBack(int i)
    {

        Debug.Log(i + "结束");
        // When the number of finished slots equals the number rolled today, the roll audio stops,
        // the button switches to the claimed state and Fly starts.
        this.signStopCount++;
        if (this.signInCount == this.signStopCount)
        {
            Debug.Log("结束" + totalGet);
            Singleton<AudioSourceManager>.Instance.StopLoopMusic();
            var btnInfo = CFGMananger.Instance.GetDynamicText((int)DynamicText.已领取);
            btn_SinIn.SetFont(btnInfo.Item2);
            btn_SinIn.SetBtnState(new UnityAction(Signed), btnInfo.Item1);
            btn_SinIn.ShowFinishBtn();

            StartCoroutine(Fly());
        }
    }
    #region 每轮 每日抽取固定结果处理数据

    //获得signInTurn = 签到转表数，
    private int GetSignInTurn()
    {
        // Each config turn covers 30 sign-ins. After today's sign-in the total already includes
        // today, so subtracting 1 keeps today in its own turn. With 29 before signing in and 30
        // after, both cases give turn 0.
        if (DataManager.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
            return DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays / 30;
        else
            return (DataManager.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays - 1) / 30;
    }

    /// <summary>
    /// 获得天数roll结果
    /// </summary>
    private int GetSignInResult()
    {
        // Builds the roll numbers from the streak as it stood before today and returns their
        // product.
        result.Clear();

        int temp = 0;
        //获得连续签到天数
        int index = DataManager.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        // Streak positions 0 to 4 roll index + 1 random numbers. Positions 5 and 6 (day 6 and day
        // 7) take a random preset list from config instead.
        index = Mathf.Clamp(index, 0, 6);
        //连续7天第8天不会在这个地方执行
        if (index == 5 || index == 6)
        {
            if (index == 5)
            {
                List<int> temp2 = sinInfo.day6List[UnityEngine.Random.Range(0, sinInfo.day6List.Count)].dayInfo;
                for (int i = 0; i < temp2.Count; i++)
                {
                    result.Add(temp2[i]);
                }
            }
            else
            {
                List<int> temp2 = sinInfo.day7List[UnityEngine.Random.Range(0, sinInfo.day7List.Count)].dayInfo;
                for (int i = 0; i < temp2.Count; i++)
                {
                    result.Add(temp2[i]);
                }
            }
        }
        else
        {
            // Range(5, 10) over int excludes 10, so each number is 5 to 9. A streak of 2 gives
            // three numbers, for example 6, 8, 5.
            for (int i = 0; i < index + 1; i++)
            {
                //随机数字
                temp = UnityEngine.Random.Range(5, 10);
                result.Add(temp);
            }
        }

        // The product is taken before shuffling. Shuffling does not change it, but it does decide
        // which number ends up last and becomes the power reward.
        temp = 1;
        for (int i = 0; i < result.Count; i++)
        {
            temp = temp * result[i];
        }
        result.ShuffleList();


        Debug.Log("最终结果:" + temp);
        result.DLog();
        return temp;
    }

    /// <summary>
    /// Maps a reward type id to its display name. Any id that is not gold, power or temp worker
    /// falls through to the 订单 text.
    /// </summary>
    private string BaseIDGetType(int id)
    {
        var resultStr = CFGMananger.Instance.GetDynamicText((int)DynamicText.金币, (int)DynamicText.体力, (int)DynamicText.临时工, (int)DynamicText.详单);

        if (id == (int)NormalAwardType.金币)
        {
            return resultStr.Item1[(int)NormalAwardType.金币];
        }
        else if (id == (int)NormalAwardType.体力)
        {
            return resultStr.Item1[(int)NormalAwardType.体力];
        }
        else if (id == (int)NormalAwardType.临时工)
        {
            return resultStr.Item1[(int)NormalAwardType.临时工];
        }
        else
        {
            return resultStr.Item1[(int)NormalAwardType.订单];
        }

    }

    /// <summary>
    /// Kills any running punch first, so back-to-back gold arrivals restart the scale-up to 1.35
    /// (0.18 s) and the return to 1 (0.1 s).
    /// </summary>
    private void Bratch()
    {
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        Singleton<AudioSourceManager>.Instance.PlayScaleNumAudio();
        seq.Append(txt_Reward.transform.DOScale(1.35f, 0.18f));
        seq.Append(txt_Reward.transform.DOScale(1f, 0.1f));
    }
    #endregion

    /// <summary>
    /// Returns a width between milestones for totals of 4, 6, 8–14 and 16–29, and 0 for any other
    /// total. For 4 the width is halfway between 180 and 260, which is 220.
    /// </summary>
    private float BaseSinIndaysGetProgress(int signInDays)
    {
        float temp = 0;

        if (signInDays == 4)
        {
            temp = (progress[3] - progress[2]) / 2 + progress[2];
        }
        else if (signInDays == 6)
        {
            temp = (progress[4] - progress[3]) / 2 + progress[3];
        }
        else if (signInDays > 7 && signInDays < 15)
        {
            temp = (signInDays - 7f) / 7f * (progress[5] - progress[4]) + progress[4];
        }
        else if (signInDays > 15 && signInDays < 30)
        {
            // This writes 443 into the progress list itself, so every later read of progress[5]
            // uses 443. For 20 days the width is 443 + 5/14 × (490 − 443) ≈ 459.8.
            progress[5] = 443;
            temp = (signInDays - 15f) / 14f * (progress[6] - progress[5]) + progress[5];
        }
        return temp;
    }
}
