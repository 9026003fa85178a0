/*
 * Holds the free-coins timestamp, DateTime.MinValue until loaded, and measures the UTC time
 * elapsed since it.
 */
using System;

public class TimeManager
{
    private static TimeManager instance;

    public static TimeManager Instance
    {
        get { return instance ?? (instance = new TimeManager()); }
    }

    public DateTime FreeCoinsTime = DateTime.MinValue;

    public bool FreeTimeIsInited
    {
        get { return FreeCoinsTime != DateTime.MinValue; }
    }

    public TimeSpan GetFreeCoinsDeltaTime()
    {
        // Before the timestamp is set, the span runs from DateTime.MinValue.
        return DateTime.UtcNow - FreeCoinsTime;
    }
}
