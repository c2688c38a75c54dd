// Stand-in for the engine's ads service (an outside service): not rebuilt. It is ready from the start,
// with no initialization step; Show prints "ad: ZONE" and answers Finished.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public enum DebugLevel { Info }

        public static string gameId { get; private set; } = "ads-stand-in";
        public static bool isInitialized { get; private set; } = true;
        public static DebugLevel debugLevel;
        /// <summary>Stand-in only: how the next ads end; Finished unless a test sets another answer.</summary>
        public static ShowResult answer = ShowResult.Finished;

        public static void Initialize(string appId)
        {
            gameId = appId;
            isInitialized = true;
        }

        public static bool IsReady(string zoneId = null) { return isInitialized; }

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            Engine.Print("ad: " + (zoneId ?? "default"));
            options?.resultCallback?.Invoke(answer);
        }
    }
}
