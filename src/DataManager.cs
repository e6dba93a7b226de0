using UnityEngine;

/// <summary>
/// Owns the save. It is loaded when the manager wakes (a new save when there is none), kept across
/// scenes, and written when the application pauses or quits.
/// </summary>
public class DataManager : MonoSingleton<DataManager>
{
    private const string SaveKey = "LocalSaveStruct";

    public LocalSaveStruct localSaveStruct;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        string json = PlayerPrefs.GetString(SaveKey, "");
        localSaveStruct = string.IsNullOrEmpty(json) ? new LocalSaveStruct() : JsonConversion.JsonToClass<LocalSaveStruct>(json);
        // A new save holds every city's level data in city order, as level code reads it by index
        // (DH reads _AllLevelDatas[0]) even when a level comes before the hall.
        for (int id = 0; string.IsNullOrEmpty(json) && LevelNameDic.LevleNameDictionary.ContainsKey(id); id++)
        {
            localSaveStruct.LevelDataAsset.GetLevelDataForID(id);
        }
    }

    public void Save()
    {
        PlayerPrefs.SetString(SaveKey, JsonConversion.GetClassToJson(localSaveStruct));
        PlayerPrefs.Save();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    public LevelData BaseIDGetLevelData(int levelID)
    {
        return localSaveStruct.LevelDataAsset.GetLevelDataForID(levelID);
    }
}
