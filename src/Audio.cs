using UnityEngine;
using System.Collections;

/// <summary>
/// Sound effects, the theme music and vibration, with the player's saved settings for each.
/// </summary>
public class Audio : MonoBehaviour
{
    public static Audio instance;

    public AudioClip click, crash, crash2, crash3, crash4, crash5;
    public AudioClip gameover_FullHeart, gameover_NewHighscore, heartItem;
    public AudioClip inGame_GetReady, ingame_continueButton, ingame_retryButton, ingame_startButton, ingame_watchads;
    public AudioClip menu_backButton, menu_onoffButton, menu_smallButton, menu_start;
    public AudioClip rewind, score, scoreSpecial;

    /// <summary>
    /// One theme per Common.StateMusic, in its order; the entry for None is not played.
    /// </summary>
    public AudioClip[] themes;

    private AudioSource effects;
    private AudioSource music;

    public bool isVolumeSound
    {
        get { return PlayerPrefs.GetInt("isVolumeSound", 1) == 1; }
        set { PlayerPrefs.SetInt("isVolumeSound", value ? 1 : 0); }
    }

    public bool isVolumeMusic
    {
        get { return PlayerPrefs.GetInt("isVolumeMusic", 1) == 1; }
        set { PlayerPrefs.SetInt("isVolumeMusic", value ? 1 : 0); }
    }

    public bool isVibrate
    {
        get { return PlayerPrefs.GetInt("isVibrate", 1) == 1; }
        set { PlayerPrefs.SetInt("isVibrate", value ? 1 : 0); }
    }

    void Awake()
    {
        // The last Audio to wake becomes the shared instance.
        instance = this;
        effects = gameObject.AddComponent<AudioSource>();
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
    }

    public void PlaySound(AudioClip clip)
    {
        if (isVolumeSound)
            effects.PlayOneShot(clip);
    }

    public void PlaySoundAnyway(AudioClip clip)
    {
        effects.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays only while sound is off, for the sound toggle's own click.
    /// </summary>
    public void PlaySoundOpposite(AudioClip clip)
    {
        if (!isVolumeSound)
            effects.PlayOneShot(clip);
    }

    /// <summary>
    /// Does not start the clip again while it is still playing.
    /// </summary>
    public void PlaySoundOnlyNotPlay(AudioClip clip)
    {
        if (isVolumeSound && !(effects.isPlaying && effects.clip == clip))
        {
            effects.clip = clip;
            effects.Play();
        }
    }

    public void PlaySoundDelay(AudioClip clip, float delay)
    {
        StartCoroutine(PlaySoundAfter(clip, delay));
    }

    private IEnumerator PlaySoundAfter(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySound(clip);
    }

    /// <summary>
    /// Stops the music, then after the delay plays the theme of Common.stateMusicBG as it is then.
    /// </summary>
    public void PlayTheme(float delay)
    {
        music.Stop();
        if (delay > 0)
            Invoke("StartTheme", delay);
        else
            StartTheme();
    }

    private void StartTheme()
    {
        if (Common.stateMusicBG == Common.StateMusic.None || !isVolumeMusic)
            return;
        music.clip = themes[(int)Common.stateMusicBG];
        music.Play();
    }

    public void ToggleSound()
    {
        isVolumeSound = !isVolumeSound;
    }

    public void ToggleMusic()
    {
        isVolumeMusic = !isVolumeMusic;
        PlayTheme(0);
    }

    public void ToggleVibrate()
    {
        isVibrate = !isVibrate;
    }

    public void Vibrate()
    {
        if (isVibrate)
            Handheld.Vibrate();
    }
}
