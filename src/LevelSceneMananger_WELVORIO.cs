/// <summary>
/// WELVORIO's scene manager: the stage of its flower task is kept in the level's saved info
/// (levelStr), so it carries over to the next visit.
/// </summary>
public class LevelSceneMananger_WELVORIO : LevelSceneMananger
{
    /// <summary>
    /// The saved stage; 0 when nothing is saved yet.
    /// </summary>
    public int GetData()
    {
        int.TryParse(levelStr, out int data);
        return data;
    }

    public void SetData(int data)
    {
        levelStr = data.ToString();
        MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(levelID).LevelInfo = levelStr;
    }
}
