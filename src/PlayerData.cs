using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The saved player values. Each is read from and written to ObscuredPrefs, so a change is saved at
/// once.
/// </summary>
public class PlayerData
{
    public static int currentHearts
    {
        get { return ObscuredPrefs.GetInt("currentHearts", 0); }
        set { ObscuredPrefs.SetInt("currentHearts", value); }
    }

    public static int highscoreAllTime
    {
        get { return ObscuredPrefs.GetInt("highscoreAllTime", 0); }
        set { ObscuredPrefs.SetInt("highscoreAllTime", value); }
    }
}
