/*
 * Connects the game to Google Play Games. Awake publishes the component as a static instance, and
 * Start activates the platform and signs the user in. Later calls report achievements and scores
 * or open the built-in screens.
 */
using UnityEngine;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameService : MonoBehaviour
{
    public static GameService instance;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        this.init();
    }
    public void init()
    {
        PlayGamesPlatform.Activate();
        //init Play Games:
        if (!Social.localUser.authenticated)
        {
            // The sign-in result is ignored, so a failed attempt is tried again only if init runs
            // again.
            Social.localUser.Authenticate((bool success) =>
            {
            });
        }
    }

    public void unlockAchievement(string id)
    {
        // Reporting progress 100 marks the achievement as fully unlocked.
        Social.ReportProgress(id, 100, (bool success) =>
        {
            print("XXXX - Achievement reported: " + success);
        });
    }

    public void postScore(string leaderboard, long score)
    {
        Social.ReportScore(score, leaderboard, (bool success) =>
        {
            print("XXXX - post Score successful: " + success);
        });
    }
    public void showLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void showAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
