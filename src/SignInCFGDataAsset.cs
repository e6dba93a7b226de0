using System.Collections.Generic;

/// <summary>
/// Sign-in: the milestone rewards per round and the digit sets the roll draws from on day six
/// and day seven of a streak.
/// </summary>
[System.Serializable]
public class SignInCFGDataAsset : BaseCFG
{
    [System.Serializable]
    public class DayInfo
    {
        public List<int> dayInfo = new List<int>();
    }

    public List<SignInTurnData> turns = new List<SignInTurnData>();
    public List<DayInfo> day6List = new List<DayInfo>();
    public List<DayInfo> day7List = new List<DayInfo>();

    /// <summary>The round's rewards; rounds past the last repeat the last one.</summary>
    public SignInTurnData GetTurnInfo(int turn)
    {
        return turns[UnityEngine.Mathf.Clamp(turn, 0, turns.Count - 1)];
    }
}
