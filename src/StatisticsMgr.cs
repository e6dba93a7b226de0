/*
 * Holds inspector settings for event tracking and sends tracking data as HTTP POST requests to
 * URL. AutoSendPoint compares the buffered point count with a threshold and, once it is reached,
 * starts a coroutine. That coroutine stamps the buffer's time, serializes it with JsonUtility,
 * replaces it with a fresh buffer and posts the JSON. SendPostDicPoint instead posts a single
 * event record joined to a caller-supplied JSON string. Player, platform, channel, game and
 * version values come from the GameInfo component on the parent object, and timestamps come from
 * HallTimeService.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class StatisticsMgr : MonoSingleton<StatisticsMgr>
{
    public string androidID= "YOUR_UMENG_ANDROID_APPKEY";
    public string iosID = "YOUR_UMENG_IOS_APPKEY";

    [InspectorLabelChange("TalkingData应用ID")]
    public string talingDataID = "YOUR_TALKINGDATA_APP_ID";

    [InspectorLabelChange("是否打开自己的埋点统计", true)]
    public bool isOpenSelfCount = true;
    [InspectorLabelChange("是否在Editor模式下发送埋点信息", true)]
    public bool isSendPointInfoInEditor = true;
    [InspectorLabelChange("是否打开友盟埋点", true)]
    public bool isOpenYmPoint = false;
    [InspectorLabelChange("是否打开TalkingData埋点", true)]
    public bool isOpenTalingDataPoint = false;
    [InspectorLabelChange("埋点URL")]
    public string URL = "";

    /// <summary>
    /// Send threshold. AutoSendPoint clamps it to 1..30, so 0 acts as 1 and 50 acts as 30.
    /// </summary>
    [InspectorLabelChange("累计到多少个点就发送",false)]
    public int onceSendPointCount = 1;

    /// <summary>
    /// Buffer of pending points. It is swapped for an empty one each time it is sent.
    /// </summary>
    private OnlyPointInfo muJson;

    private GameInfo gameInfo;

    /// <summary>
    /// Found lazily on the parent transform the first time it is read, unless a value was assigned
    /// first. A component with no parent would fail here.
    /// </summary>
    public GameInfo GameInfo
    {
        get
        {
            if (gameInfo == null)
            {
                gameInfo = transform.parent.GetComponent<GameInfo>();
            }
            return gameInfo;
        }
        set
        {
            gameInfo = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 埋点
    /// </summary>
    /// <param name="eventID">事件ID</param>
    public void SetEvent(string eventID)
    {
    }

    /// <summary>
    /// 带有Type,Count参数的埋点
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="Type"></param>
    /// <param name="Count"></param>
    public void SetEvent(string eventID, string Type,string Count)
    {
    }

    public void SetEvent(string eventID,string countInfo)
    {
    }

    public void SetEvent(string eventID,string eventInfo,Dictionary<string,string> dic)
    {
    }

    private void AutoSendPoint(int OnceSendCount)
    {
        // Example: a threshold of 0 becomes 1, and a threshold of 45 becomes 30.
        OnceSendCount = Mathf.Clamp(OnceSendCount, 1, 30);
        // typePointCountList is not counted. With 2 fixed points, 1 valued point and a threshold
        // of 3, 2 + 1 ≥ 3 starts a send.
        if (muJson.typeOnlyPointList.Count + muJson.typePointValueList.Count >= OnceSendCount)
        {
            Debug.Log("点数累计达到"+ OnceSendCount + ".发送埋点数据!");
            Debug.Log("Send------>"+JsonUtility.ToJson(muJson));
            StartCoroutine(SendPostFirstPoint(URL));
        }
    }

    IEnumerator SendPostFirstPoint(string _url)
    {
        using (UnityWebRequest request = new UnityWebRequest(_url, "POST"))
        {
            // The buffer is timestamped and serialized before it is replaced. Points added while
            // the request is in flight therefore land in the new buffer, which starts with typeID
            // 0.
            muJson.time = Singleton<HallTimeService>.Instance.GetCurTimeStamp().ToString();
            string json = JsonUtility.ToJson(muJson);
            muJson = new OnlyPointInfo(0, GetPlantformID(), GetPlayerID(), GetChannelID(), GetGameID(), GetVersionInfo(), GetNowTime());
            byte[] bodyRaw = System.Text.Encoding.Default.GetBytes(json);
            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.useHttpContinue = false;
            request.SetRequestHeader("Content-Type", "application/x-www-form-utf-8");
            // The request gives up after 5 seconds. The response is not read, and the sent points
            // are already out of the buffer either way.
            request.timeout = 5;
            yield return request.SendWebRequest();
        }
    }

    IEnumerator SendPostDicPoint(string _url, string eventID,string eventInfo, string dicJson)
    {
        using (UnityWebRequest request = new UnityWebRequest(_url, "POST"))
        {
            // typeID 1 marks this as an event record rather than a buffered batch.
            PointDicInfo p = new PointDicInfo(1, GetPlantformID(), GetPlayerID(), GetChannelID(), GetGameID(), eventID, eventInfo, GetVersionInfo(), GetNowTime());

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(JsonUtility.ToJson(p));
            // The body is the record's JSON, then "*", then dicJson unchanged, as in {...}*{...}.
            sb.Append("*");
            sb.Append(dicJson);
            byte[] bodyRaw = System.Text.Encoding.Default.GetBytes(sb.ToString());
            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");
            request.timeout = 5;
            yield return request.SendWebRequest();
        }
    }

    /// <summary>
    /// These helpers all read through the GameInfo property, so the first call triggers its parent
    /// lookup.
    /// </summary>
    private string GetChannelID()
    {
        return GameInfo.GetChannelID();
    }

    private string GetGameID()
    {
        return GameInfo.GetGameID();
    }

    private string GetPlantformID()
    {
        return GameInfo.GetPlantformID();
    }

    private string GetPlayerID()
    {
        return GameInfo.GetPlayerID();
    }

    private string GetVersionInfo()
    {
        return GameInfo.GetVersion();
    }

    /// <summary>
    /// Timestamps use HallTimeService rather than the device clock.
    /// </summary>
    private long GetNowTime()
    {
        return Singleton<HallTimeService>.Instance.GetCurTimeStamp();
    }
}

/// <summary>
/// Serializable so JsonUtility writes its public fields, the lists included, as the batch JSON.
/// </summary>
[System.Serializable]
public class OnlyPointInfo
{
    public string typeID;//0--固定， 1--event类型
    public List<string> typeOnlyPointList = new List<string>();
    public List<string> typePointValueList = new List<string>();
    public List<string> typePointCountList = new List<string>();
    public string playerId;
    public string platformId = "1";
    public string channelId = "1";
    public string gameId = "5";
    public string version;
    public string time;

    /// <summary>
    /// Numbers are stored as strings, and the constructor overwrites the field defaults for
    /// platform, channel and game. All three lists start empty.
    /// </summary>
    public OnlyPointInfo(int _typeID, string _platformId, string _playerId, string _channelId, string _gameId, string _version, long _time)
    {
        version = _version;
        typeID = _typeID.ToString();
        platformId = _platformId;
        playerId = _playerId;
        channelId = _channelId;
        gameId = _gameId;
        typeOnlyPointList = new List<string>();
        typePointValueList = new List<string>();
        typePointCountList = new List<string>();
        time = _time.ToString();
    }
}

/// <summary>
/// One event record with no point lists. It is serialized alone and then joined to the extra JSON
/// in SendPostDicPoint.
/// </summary>
[System.Serializable]
public class PointDicInfo
{
    public string typeID;//0--固定， 1--event类型
    public string playerId;
    public string platformId = "1";
    public string channelId = "1";
    public string gameId = "5";
    public string eventID = "";
    public string eventInfo = "";
    public string version;
    public string time;

    public PointDicInfo(int _typeID, string _platformId, string _playerId, string _channelId, string _gameId, string _eventID,string _eventInfo, string _version, long _time)
    {
        version = _version;
        typeID = _typeID.ToString();
        platformId = _platformId;
        playerId = _playerId;
        channelId = _channelId;
        gameId = _gameId;
        eventID = _eventID;
        eventInfo = _eventInfo;
        time = _time.ToString();
    }
}
