using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public static bool debugMode = false;

    static SceneManager _instance;

    /// <summary>
    /// Found lazily on first use and cached. It stays null if the scene has no SceneManager.
    /// </summary>
    public static SceneManager instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<SceneManager>();
            return _instance;
        }
    }

    public void LoadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// With transition the overlay fades in first, and the scene loads when it is opaque.
    /// </summary>
    public void LoadMainGame(bool transition)
    {
        if (transition)
            TransitionScene.instance.TransitionIn(() => Application.LoadLevel("Game"), 5);
        else
            Application.LoadLevel("Game");
    }
}
