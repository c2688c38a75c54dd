using UnityEngine;

/// <summary>
/// The UI is laid out for a fixed height of manualHeight units, so its width follows the screen's
/// aspect.
/// </summary>
public class ScreenResolution : MonoBehaviour
{
    public static ScreenResolution instance;

    public int manualHeight = 1920;
    public float screenWidth;

    void Awake()
    {
        instance = this;
        screenWidth = (float)Screen.width * manualHeight / Screen.height;
    }
}
