using System.Collections.Generic;
using UnityEngine;

// Recruitment window data (new version)
[System.Serializable]
public class RecuitmentDataAsset_New : BaseLocalData
{
    [InspectorLabelChange("已经招聘的员工（头像ID）")]
    [SerializeField]
    private List<int> alreadyRecruitedPersonIDs;

    [InspectorLabelChange("待面试的人数")]
    [SerializeField]
    private int toBeInterviewedPersonCount;

    [InspectorLabelChange("今日剩余续约次数")]
    [SerializeField]
    private int remainingRenewCount;

    [InspectorLabelChange("下次面试者到来的时间戳")]
    [SerializeField]
    private long faceTestTimeStamp;

    [InspectorLabelChange("续约冷却结束的时间戳")]
    [SerializeField]
    private long renewTimeStamp;

    [InspectorLabelChange("当天第一次续约信息的时间戳")]
    [SerializeField]
    private long renewFirstTimeStamp;

    [InspectorLabelChange("面试是否在冷却")]
    [SerializeField]
    private bool faceTestTimeStampIsCooling;

    [InspectorLabelChange("续约是否在冷却")]
    [SerializeField]
    private bool renewTimeStampIsCooling;

    [InspectorLabelChange("第一次续约免费")]
    [SerializeField]
    private bool firstRennewFree;

    #region 属性
    public List<int> AlreadyRecruitedPersonIDs { get => alreadyRecruitedPersonIDs; set => alreadyRecruitedPersonIDs = value; }
    public int ToBeInterviewedPersonCount { get => toBeInterviewedPersonCount; set => toBeInterviewedPersonCount = value; }
    public int RemainingRenewCount { get => remainingRenewCount; set => remainingRenewCount = value; }
    public long FaceTestTimeStamp { get => faceTestTimeStamp; set => faceTestTimeStamp = value; }
    public long RenewTimeStamp { get => renewTimeStamp; set => renewTimeStamp = value; }
    public long RenewFirstTimeStamp { get => renewFirstTimeStamp; set => renewFirstTimeStamp = value; }
    public bool FaceTestTimeStampIsCooling { get => faceTestTimeStampIsCooling; set => faceTestTimeStampIsCooling = value; }
    public bool RenewTimeStampIsCooling { get => renewTimeStampIsCooling; set => renewTimeStampIsCooling = value; }
    public bool FirstRennewFree { get => firstRennewFree; set => firstRennewFree = value; }
    #endregion

    public RecuitmentDataAsset_New() : base()
    {
        alreadyRecruitedPersonIDs = new List<int>();
        // -1: not set; the recruitment window fills it with the config maximum on first open.
        toBeInterviewedPersonCount = -1;
        // 0 with an unset first stamp: the window grants the day's renewals on open.
        remainingRenewCount = 0;
        // -1 marks every timestamp as not set.
        faceTestTimeStamp = -1;
        renewTimeStamp = -1;
        renewFirstTimeStamp = -1;
        faceTestTimeStampIsCooling = false;
        renewTimeStampIsCooling = false;
        firstRennewFree = true;
    }

    #region 行为
    /// <summary>
    /// Number of staff recruited and not yet sent out.
    /// </summary>
    public int GetAlreadyRecruitedCount()
    {
        return alreadyRecruitedPersonIDs.Count;
    }

    /// <summary>
    /// Recruits one staff member with a random head.
    /// </summary>
    public void AddPersonIntoMainTable()
    {
        Sprite[] staffSprites = MonoSingleton<HallRoomSprite>.Instance._staffSprites;
        int count = staffSprites == null ? 0 : staffSprites.Length;
        // With no staff art loaded the first head is used.
        int headID = count > 0 ? Random.Range(0, count) : 0;
        alreadyRecruitedPersonIDs.Add(headID);
    }
    #endregion
}
