// Stand-in for the game engine's static services (Time, Input, Screen, Application, Debug, PlayerPrefs,
// Handheld, QualitySettings, Social), its inspector attributes and UnityEngine.UI.Text: only the members
// the game's scripts call. Time moves only with Engine.Step; Input and Screen are set by the host.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This returns the raw deltaTime, while Unity's smoothDeltaTime is smoothed over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool held;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only the left button (0) can read as held here, while Unity also reports the right (1)
        /// and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static void OpenURL(string url) { Engine.Print("open url: " + url); }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: the lines drawn since the last frame (nothing shows them).</summary>
        public static readonly List<(Vector3 start, Vector3 end, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { lines.Add((start, end, color)); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the process, while Unity's PlayerPrefs are saved
        /// to disk and survive a restart.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("vibrate"); }
    }

    /// <summary>
    /// GetQualityLevel is fixed at 2 here whatever the settings, while Unity returns the index of
    /// the quality level currently set.
    /// </summary>
    public static class QualitySettings
    {
        /// <summary>The device's quality level: the highest the game tells apart.</summary>
        public static int GetQualityLevel() { return 2; }
    }

    public static class Social
    {
        /// <summary>The platform the calls go to; none until one is activated.</summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null) callback(false); else Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active == null) callback(false); else Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI() { Active?.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active?.ShowAchievementsUI(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
}
