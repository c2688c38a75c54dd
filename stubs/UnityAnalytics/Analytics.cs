// Stand-in for the engine's analytics service (an outside service): custom events are printed as
// "analytics: EVENT {k=v,...}" and go nowhere else.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            KHD.FlurryAnalytics.Print(customEventName, eventData);
            return AnalyticsResult.Ok;
        }
    }
}
