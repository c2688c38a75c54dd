using UnityEngine;

/// <summary>
/// The game's one link to the ad, app-store and Facebook services for the store and the continue
/// menu. isInContinueMenu says which of the two screens gets the answer.
/// </summary>
public class MMS_API : MonoBehaviour
{
    public static MMS_API instance;

    public bool isInContinueMenu;

    void Awake()
    {
        instance = this;
    }
}
