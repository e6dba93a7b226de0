/// <summary>
/// Recruitment: interview cooldown, cap, staff per interview and success rate; renew count and
/// cooldown. Times in seconds.
/// </summary>
[System.Serializable]
public class RecruitCFGDataAsset_New : BaseCFG
{
    public int _faceTestCoolingTime;
    public int _faceTestMaxCount;
    public int _faceTestPerCount;
    public float _faceTestSuccessRate;
    public int _renewMaxNumberCount;
    public int _renewCoolingTime;
}
