/*
 * Static helpers that report gameplay and social events to Flurry Analytics. Some attach string
 * parameters, helpScreen also reports to Unity Analytics, and levelComplete and openURL echo to
 * the console. They are called on the class, not on a scene instance.
 */
using UnityEngine;
using System.Collections.Generic;
using KHD;
using UnityEngine.Analytics;

public class EventManager : MonoBehaviour
{
    public static void levelComplete(int level, int attempts, int score)
    {
        // Parameters travel as strings, so numbers are converted with ToString. Dictionary.Add
        // throws on a duplicate key, so each key must appear once.
        Dictionary<string, string> _parameters = new Dictionary<string, string>();
        _parameters.Add ("level", level.ToString ());
        _parameters.Add ("attempts", attempts.ToString ());
        _parameters.Add ("score", score.ToString ());
        
        FlurryAnalytics.Instance.LogEventWithParameters ("complete", _parameters);

        print("LEVEL COMPLETE: " + level + ", attempts: " + attempts + ", score: " + score);
    }
    public static void friendsInvited(string result)
    {
        Dictionary<string, string> _parameters = new Dictionary<string, string>();
        _parameters.Add ("result", result);
        
        FlurryAnalytics.Instance.LogEventWithParameters ("friendsInvited", _parameters);
    }
    /// <summary>
    /// The progress argument is not sent; only the event name is logged. fbInvite and tweet work
    /// the same way.
    /// </summary>
    public static void fbShare(int progress)
    {
        FlurryAnalytics.Instance.LogEvent ("fbShare");
    }
    public static void fbInvite(int progress)
    {
        FlurryAnalytics.Instance.LogEvent ("fbInvite");
    }
    public static void tweet(int progress)
    {
        FlurryAnalytics.Instance.LogEvent ("tweet");
    }
    public static void helpScreen() {
        // This event goes to both services: to Flurry here, and below to Unity Analytics with an
        // empty parameter set.
        FlurryAnalytics.Instance.LogEvent ("helpScreen");

        // For Unity Analytics
        Analytics.CustomEvent ("helpScreen", new Dictionary<string,object> ());
    }
    public static void showAchievements()
    {
        FlurryAnalytics.Instance.LogEvent ("showAchievements");
    }
    public static void showLeaderboards()
    {
        FlurryAnalytics.Instance.LogEvent ("showLeaderboards");
    }
    public static void gigglePig()
    {
        FlurryAnalytics.Instance.LogEvent ("gigglePig");
    }
    public static void superGiggle()
    {
        FlurryAnalytics.Instance.LogEvent ("superGiggle");
    }

    public static void openURL(string url)
    {
        Dictionary<string, string> _parameters = new Dictionary<string, string>();
        _parameters.Add ("url", url);

        FlurryAnalytics.Instance.LogEventWithParameters ("openURL", _parameters);
        print ("XXXX - eventmanager logging: openURL: " + url);
    }

    public static void rate()
    {
        FlurryAnalytics.Instance.LogEvent ("rate");
    }
}
