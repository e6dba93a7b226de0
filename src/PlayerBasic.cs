/*
 * Holds the player's identity and sync data: telephone, device ID, player ID, uuid, version and a
 * stored time value, each exposed through a plain property.
 */
using UnityEngine;

//玩家的基础数据
[System.Serializable]
public class PlayerBasic : BaseLocalData
{ 

    [InspectorLabelChange("电话")]
    [SerializeField]
    private string telephone;

    [InspectorLabelChange("设备ID")]
    [SerializeField]
    private string deviceId;

    [InspectorLabelChange("人物ID")]
    [SerializeField]
    private string playerId;

    [InspectorLabelChange("uuid")]
    [SerializeField]
    private string uuid;

    /// <summary>
    /// Both constructors set this to 0; SetTime and the Time setter replace it.
    /// </summary>
    [InspectorLabelChange("上一次与后端校验的时间")]
    [SerializeField]
    private long time;

    [InspectorLabelChange("版本")]
    [SerializeField]
    private string version;


    public string Telephone { get => telephone; set => telephone = value; }
    public string DeviceId { get => deviceId; set => deviceId = value; }
    public string PlayerId { get => playerId; set => playerId = value; }
    public long Time { get => time; set => time = value; }
    public string Uuid { get => uuid; set => uuid = value; }
    public string Version { get => version; set => version = value; }

    public PlayerBasic() : base()
    {
        telephone = "13333333333";
        deviceId = "13333333333";
        playerId = "13333333333";
        time = 0;
        version = "0.0.0";
    }

    /// <summary>
    /// Sets each field from its argument, and time starts at 0 here just as in the parameterless
    /// constructor.
    /// </summary>
    public PlayerBasic(string tel, string _deviceID, string _playerID, string _version, string _uuid) : base()
    {
        telephone = tel;
        deviceId = _deviceID;
        playerId = _playerID;
        uuid = _uuid;
        time = 0;
        version = _version;
    }

    /// <summary>
    /// Does the same as the Time setter but logs the new value first.
    /// </summary>
    public void SetTime(long _time)
    {
        Debug.Log("setTime" + _time);

        time = _time;
    }

}
