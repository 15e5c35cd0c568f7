using System;

/// <summary>
/// Daily video reward record: the day of the last watch (yyyymmdd) and how many that day.
/// </summary>
[Serializable]
public class AdmobData
{
    public int LastWatchDate;
    public int WatchedTimes;
}
