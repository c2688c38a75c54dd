// Stand-in for the Google Play Games plug-in and service (sign-in, leaderboards, achievements): not
// rebuilt. Activate makes it the active Social platform; sign-in succeeds; it keeps each leaderboard's
// best score and each achievement reported while signed in; its UIs print them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly List<string> achievements = new List<string>();

        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!best.ContainsKey(board) || score > best[board])) best[board] = score;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Engine.Print("leaderboard: " + (best.Count == 0 ? "no scores" : string.Join(", ", best.Select(b => b.Key + " best " + b.Value))));
        }

        public void ShowAchievementsUI()
        {
            Engine.Print("achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
        }
    }
}
