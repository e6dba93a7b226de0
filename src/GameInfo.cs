using UnityEngine;

/// <summary>
/// The build's identity, reported with statistics and shown in the settings.
/// </summary>
public class GameInfo : MonoBehaviour
{
    private const string UUIDKey = "uuid";

    public string channelID = "";
    public string gameID = "";
    public string plantformID = "";

    /// <summary>This install's id, made on first use and kept.</summary>
    public string GetUUID()
    {
        if (!PlayerPrefs.HasKey(UUIDKey))
        {
            PlayerPrefs.SetString(UUIDKey, System.Guid.NewGuid().ToString("N"));
        }
        return PlayerPrefs.GetString(UUIDKey);
    }

    public string GetChannelID() { return channelID; }
    public string GetGameID() { return gameID; }
    public string GetPlantformID() { return plantformID; }
    public string GetPlayerID() { return GetUUID(); }
    public string GetVersion() { return Application.version; }
}
