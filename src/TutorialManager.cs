using UnityEngine;

public class TutorialManager
{
    /// <summary>
    /// Saved, and true until the player's first continue.
    /// </summary>
    public static bool isFirstTimeContinue
    {
        get { return PlayerPrefs.GetInt("isFirstTimeContinue", 1) == 1; }
        set { PlayerPrefs.SetInt("isFirstTimeContinue", value ? 1 : 0); }
    }
}
