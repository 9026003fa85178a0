/*
 * Logs an analytics event as one Debug.Log line, with category, action and label joined by
 * slashes, through a lazily created single instance.
 */
using UnityEngine;

public class AnalyticsManager
{
    private static AnalyticsManager instance;

    public static AnalyticsManager Instance
    {
        get { return instance ?? (instance = new AnalyticsManager()); }
    }

    public void CustomEvent(string category, string action, string label)
    {
        Debug.Log("Event " + category + "/" + action + "/" + label);
    }
}
