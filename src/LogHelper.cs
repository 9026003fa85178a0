/*
 * Forwards messages to Debug.Log through a lazily created single instance.
 */
using UnityEngine;

public class LogHelper
{
    private static LogHelper instance;

    public static LogHelper Instance
    {
        get { return instance ?? (instance = new LogHelper()); }
    }

    public void Log(string message)
    {
        Debug.Log(message);
    }
}
