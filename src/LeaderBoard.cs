/*
 * Supplies one fixed leaderboard id string through a static method.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class LeaderBoard : MonoBehaviour
{
    public static string getID()
    {
        return "YOUR_LEADERBOARD_ID";
    }

}
