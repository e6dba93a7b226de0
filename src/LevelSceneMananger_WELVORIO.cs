/// <summary>
/// The WELVORIO level keeps one number in its saved level info: the stage of the QCLLZ task.
/// </summary>
public class LevelSceneMananger_WELVORIO : LevelSceneMananger
{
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
