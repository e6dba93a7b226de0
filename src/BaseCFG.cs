/// <summary>
/// Base of every config section that CFGMananger.GetGameCFG hands out.
/// </summary>
[System.Serializable]
public class BaseCFG
{
}
