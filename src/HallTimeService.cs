using System;

/// <summary>
/// The hall's clock. Time stamps are Unix seconds; dates are local, as the callers compare them
/// with DateTime.Now.Date.
/// </summary>
public class HallTimeService : Singleton<HallTimeService>
{
    /// <summary>
    /// 当前时间戳（秒）
    /// </summary>
    public long GetCurTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 当前本地时间
    /// </summary>
    public DateTime GetCurDataTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// A time stamp (seconds) as local time.
    /// </summary>
    public DateTime ConvertLong2Datetime(long _timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(_timeStamp).LocalDateTime;
    }

    /// <summary>
    /// The time from _startStamp to _endStamp; negative when the end is earlier.
    /// </summary>
    public TimeSpan GetTwoTimestampTime(long _startStamp, long _endStamp)
    {
        return TimeSpan.FromSeconds(_endStamp - _startStamp);
    }

    /// <summary>
    /// True when a whole calendar day lies between the two stamps, so a daily streak is broken:
    /// the same day or the next day is false, two days on is true. A stamp of 0 (never) is true.
    /// </summary>
    public bool JudgeIsIntervalOneDay(long _lastStamp, long _curStamp)
    {
        DateTime _last = ConvertLong2Datetime(_lastStamp).Date;
        DateTime _cur = ConvertLong2Datetime(_curStamp).Date;
        return Math.Abs((_cur - _last).TotalDays) > 1;
    }

    /// <summary>
    /// Countdown text in hours: 3725 → "01:02:05".
    /// </summary>
    public string GetTimeForSencend_H(int _seconds)
    {
        _seconds = Math.Max(0, _seconds);
        return string.Format("{0:00}:{1:00}:{2:00}", _seconds / 3600, _seconds % 3600 / 60, _seconds % 60);
    }

    /// <summary>
    /// Countdown text in minutes: 125 → "02:05"; an hour or more keeps counting minutes (3725 → "62:05").
    /// </summary>
    public string GetTimeForSencend_M(int _seconds)
    {
        _seconds = Math.Max(0, _seconds);
        return string.Format("{0:00}:{1:00}", _seconds / 60, _seconds % 60);
    }
}
