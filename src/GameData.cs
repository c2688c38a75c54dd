using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The run's score and the saved progress toward hearts, hearts, continues and purchases. Saved
/// values go through ObscuredPrefs and PlayerData.
/// </summary>
public class GameData
{
    static GameData _instance;

    public static GameData instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameData();
            return _instance;
        }
    }

    // Points per score item and per special item, before the pickup's 5 x level factor.
    public static float scoreAmount = 1;
    public static float scoreAmountSpecial = 3;

    // Run score needed for one heart.
    public float scoreToLife = 300;

    // Game overs between two rating prompts.
    public int rateCountdown = 10;

    private float score;
    private int noOfContinue = 1;

    /// <summary>
    /// Returns true when the shown (int) score changed.
    /// </summary>
    public bool IncreaseScore(float amount)
    {
        int before = GetScore();
        score += amount;
        return GetScore() != before;
    }

    public int GetScore()
    {
        return (int)score;
    }

    public void ResetScore()
    {
        score = 0;
    }

    /// <summary>
    /// Keeps, saves and posts the run's score only when it beats the best one.
    /// </summary>
    public void SaveHighScore()
    {
        if (GetScore() > PlayerData.highscoreAllTime)
        {
            PlayerData.highscoreAllTime = GetScore();
            GameService.instance.postScore(LeaderBoard.getID(), PlayerData.highscoreAllTime);
        }
    }

    public int GetCurrentScoreToLife()
    {
        return ObscuredPrefs.GetInt("scoreToLife", 0);
    }

    /// <summary>
    /// Adds the run's score to the saved progress and returns how many whole scoreToLife it
    /// completed; the rest is kept as the new progress. The hearts themselves are credited by the
    /// caller.
    /// </summary>
    public int CalculateScore()
    {
        int total = GetCurrentScoreToLife() + GetScore();
        ObscuredPrefs.SetInt("scoreToLife", total % (int)scoreToLife);
        return total / (int)scoreToLife;
    }

    public void IncreaseHearts(int hearts)
    {
        PlayerData.currentHearts += hearts;
    }

    /// <summary>
    /// Each continue in a run costs one heart more than the one before.
    /// </summary>
    public void UseHeart(int hearts)
    {
        PlayerData.currentHearts -= hearts;
        noOfContinue++;
    }

    public int GetNoOfContinue()
    {
        return noOfContinue;
    }

    public void resetContinue()
    {
        noOfContinue = 1;
    }

    public bool isAvailableHearts()
    {
        return PlayerData.currentHearts >= GetNoOfContinue();
    }

    public bool hasUserPurchasedAds()
    {
        return ObscuredPrefs.GetBool("purchasedNoAds", false);
    }

    public void setUserPurchasedAds()
    {
        ObscuredPrefs.SetBool("purchasedNoAds", true);
    }

    /// <summary>
    /// Counts down one step; true when the countdown ends, which starts it again.
    /// </summary>
    public bool CountdownRate()
    {
        int left = ObscuredPrefs.GetInt("rateCountdown", rateCountdown) - 1;
        ObscuredPrefs.SetInt("rateCountdown", left <= 0 ? rateCountdown : left);
        return left <= 0;
    }
}
