/*
 * Opens the game's Android store page on click, passing the link to EventManager before handing it
 * to the platform.
 */
using UnityEngine;

public class LinkToGame : MonoBehaviour
{
    public static string androidLink = "https://play.google.com/store/apps/details?id=com.nordetra.spacyjumps";
    public static string iOSLink = "https://itunes.apple.com/us/app/spacy-jumps/idYOUR_APP_ID?l=de&ls=1&mt=8";

    public void click()
    {
        EventManager.openURL(androidLink);
        Application.OpenURL(androidLink);
    }
}
