using System.Collections.Generic;

/// <summary>
/// The seven milestone rewards of one 30-day sign-in round: type (NormalAwardType) and count.
/// </summary>
[System.Serializable]
public class SignInTurnData
{
    public List<int> rewardType = new List<int>();
    public List<int> rewardCount = new List<int>();
}
