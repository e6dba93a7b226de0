using System.Linq;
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
        localSaveStruct = string.IsNullOrEmpty(json) ? NewSave() : JsonConversion.JsonToClass<LocalSaveStruct>(json);
    }

    /// <summary>A new save holds each city's level save at the position of its id, where the levels and the hall read it.</summary>
    static LocalSaveStruct NewSave()
    {
        LocalSaveStruct save = new LocalSaveStruct();
        foreach (int id in LevelNameDic.LevleNameDictionary.Keys.Where(k => k >= 0).OrderBy(k => k)) save.LevelDataAsset.GetLevelDataForID(id);
        return save;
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
