// Stand-in for the KHD Flurry analytics plug-in (an outside service): events are printed as
// "analytics: EVENT {k=v,...}" and go nowhere else.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics
    {
        public static readonly FlurryAnalytics Instance = new FlurryAnalytics();

        public void LogEvent(string eventName) { Print(eventName, new Dictionary<string, string>()); }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) { Print(eventName, parameters); }

        internal static void Print<T>(string eventName, IDictionary<string, T> parameters)
        {
            Engine.Print("analytics: " + eventName + " {" + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
