using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Counts game overs across sessions and asks for a rating on every gameOversPerRating-th one.
/// </summary>
public class RatingDecider
{
    public static int gameOversPerRating = 5;

    public static void gameOver()
    {
        ObscuredPrefs.SetInt("gameOvers", ObscuredPrefs.GetInt("gameOvers", 0) + 1);
    }

    public static bool shouldShow()
    {
        int gameOvers = ObscuredPrefs.GetInt("gameOvers", 0);
        return gameOvers > 0 && gameOvers % gameOversPerRating == 0;
    }
}
