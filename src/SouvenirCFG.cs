/// <summary>
/// A souvenir (achievement reward): texts, its gold value and its trigger hint.
/// </summary>
[System.Serializable]
public class SouvenirCFG
{
    public string souvenirName;
    public string souvenirDescription;
    public string souvenirTips;
    public int souvenirCost;
    public string triggerInfo;
}
