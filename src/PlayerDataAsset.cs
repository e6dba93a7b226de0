/*
 * Stores the player's persisted profile: gold; stamina with its restore interval, next-refresh
 * timestamp and cooling flag; and the daily sign-in state with its reward flags, multipliers and
 * last results. Fields are private and serialized, and they are exposed through plain get/set
 * properties, so other code drives the timing and sign-in logic. The methods here only adjust
 * stamina, open the daily sign-in and test gold.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerDataAsset : BaseLocalData
{
    #region 数据

    #region 角色数据

    [InspectorLabelChange("金币数量", true)]
    [SerializeField]
    private int goldCount;

    [InspectorLabelChange("体力数量", true)]
    [SerializeField] 
    private int physicalStrengthCount;

    [InspectorLabelChange("体力恢复间隔", true)]
    [SerializeField] 
    private int physicalStrengthRestoreInterval;

    [InspectorLabelChange("下次体力刷新时间戳", true)]
    [SerializeField] 
    private long nextTimephysicalStrengthTimeStamp;

    [InspectorLabelChange("体力是否在冷却", true)]
    [SerializeField] 
    private bool physicalStrengthIsCooling;

    [InspectorLabelChange("实际体力值", true)]
    [SerializeField] 
    private int actualPhysicalStrengthCount;

    [InspectorAddTileAndStyle("签到相关" , "green")]
    [InspectorLabelChange("上次登录的时间（刷新签到用）", true)]
    [SerializeField]
    private string lastLogInTime = "";
    
    [InspectorLabelChange("上次签到的时间", true)]
    [SerializeField]
    private string lastSignInTime = "";

    [InspectorLabelChange("是否可以签到_每日连续", true)]
    [SerializeField] 
    private bool isCanSignIn_Daily;

    [InspectorLabelChange("签到天数_总", true)]
    [SerializeField] 
    private int signInToTalDays;

    [InspectorLabelChange("签到天数_累计签到 30一轮", true)]
    [SerializeField] 
    private int signInDays;

    [InspectorLabelChange("连续签到天数", true)]
    [SerializeField] 
    private int continueSignInDays;

    [InspectorLabelChange("连续签到奖励是否领取", true)]
    [SerializeField]
    private System.Collections.Generic.List<bool> contineSignInIsGetReward = new System.Collections.Generic.List<bool>();
    
    [InspectorLabelChange("连续签到奖励这次的倍率", true)]
    [SerializeField]
    private System.Collections.Generic.List<int> contineSignInBetInfo = new System.Collections.Generic.List<int>();

    [InspectorLabelChange("上次签到的结果", true)]
    [SerializeField]
    private System.Collections.Generic.List<int> lastSignInResult = new System.Collections.Generic.List<int>();
    
    [InspectorLabelChange("今日进入关卡次数", true)]
    [SerializeField] 
    private int todayEnterLevelCount;

    #endregion

    #region 属性
    public int GoldCount { get => goldCount; set => goldCount = value; }
    public int PhysicalStrengthCount { get => physicalStrengthCount; set => physicalStrengthCount = value; }
    public int PhysicalStrengthRestoreInterval { get => physicalStrengthRestoreInterval; set => physicalStrengthRestoreInterval = value; }
    public long NextTimephysicalStrengthTimeStamp { get => nextTimephysicalStrengthTimeStamp; set => nextTimephysicalStrengthTimeStamp = value; }
    public bool PhysicalStrengthIsCooling { get => physicalStrengthIsCooling; set => physicalStrengthIsCooling = value; }
    public int ActualPhysicalStrengthCount { get => actualPhysicalStrengthCount; set => actualPhysicalStrengthCount = value; }
    public string LastLogInTime { get => lastLogInTime; set => lastLogInTime = value; }
    public string LastSignInTime
    {
        get => lastSignInTime;
        set => lastSignInTime = value;
    }

    public bool IsCanSignIn_Daily { get => isCanSignIn_Daily; set => isCanSignIn_Daily = value; }
    public int SignInToTalDays { get => signInToTalDays; set => signInToTalDays = value; }
    public int SignInDays { get => signInDays; set => signInDays = value; }
    public int ContinueSignInDays { get => continueSignInDays; set => continueSignInDays = value; }
    public List<bool> ContineSignInIsGetReward { get => contineSignInIsGetReward; set => contineSignInIsGetReward = value; }
    public List<int> ContineSignInBetInfo { get => contineSignInBetInfo; set => contineSignInBetInfo = value; }
    public int TodayEnterLevelCount { get => todayEnterLevelCount; set => todayEnterLevelCount = value; }

    public List<int> LastSignInResult
    {
        get => lastSignInResult;
        set => lastSignInResult = value;
    }

    #endregion

    #endregion
    
    /// <summary>
    /// New profiles start with 0 gold, 5 stamina mirrored into the actual stamina value, an
    /// interval of 1800 and a next-refresh timestamp of -1. signInToTalDays and
    /// contineSignInBetInfo are not set here, so they keep their field defaults of 0 and an empty
    /// list.
    /// </summary>
    public PlayerDataAsset()
    {
        goldCount = 0;
        physicalStrengthCount = 5;
        physicalStrengthRestoreInterval = 1800;
        nextTimephysicalStrengthTimeStamp = -1;
        physicalStrengthIsCooling = false;
        actualPhysicalStrengthCount = physicalStrengthCount;
        lastLogInTime = "";
        lastSignInTime = "";
        isCanSignIn_Daily = false;
        signInDays = 0;
        continueSignInDays = 0;
        todayEnterLevelCount = 0;
        // Seven reward flags, all unclaimed at start. Replacing the list through
        // ContineSignInIsGetReward can change that count.
        contineSignInIsGetReward = new List<bool>()
        {
            false, false, false, false, false, false, false
        };
        lastSignInResult = new List<int>();
    }
    #region 行为

    /// <summary>
    /// Adds directly to physicalStrengthCount with no bound, and a negative count subtracts.
    /// actualPhysicalStrengthCount and the cooling fields are left unchanged.
    /// </summary>
    public void GameAddphysicalStrengthCount(int _count)
    {
        physicalStrengthCount += _count;
    }
    /// <summary>
    /// 【刷新签到数据】
    /// </summary>
    public void NewDayFlashSignIn()
    {
        isCanSignIn_Daily = true;
    }
    /// <summary>
    /// 检查金币数量是否可用
    /// </summary>
    /// <param name="_goldCount"></param>
    /// <returns></returns>
    public bool CheckGoldCountIsEnough(int _goldCount)
    {
        return goldCount >= _goldCount;
    }
    #endregion
}
