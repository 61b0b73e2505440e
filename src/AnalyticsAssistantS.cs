using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsAssistantS
{
    /// <summary>
    /// Every event goes to analytics; a tracked one is also recorded on the backend.
    /// </summary>
    public static void LogEvent(string category, string action, string label = null, Dictionary<string, object> data = null, bool track = false)
    {
        var eventData = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
        eventData["action"] = action;
        if (label != null)
            eventData["label"] = label;

        Analytics.CustomEvent(category, eventData);
        if (track)
            ServerAssistant.main.UserTracking(category, eventData);
    }
}
