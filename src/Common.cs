public class Common
{
    /// <summary>
    /// Which theme Audio.PlayTheme plays; None stops the music.
    /// </summary>
    public enum StateMusic
    {
        None,
        Menu,
        Game,
        GameNotPrelude,
        Continue,
        Gameover
    }

    public static StateMusic stateMusicBG = StateMusic.None;
}
