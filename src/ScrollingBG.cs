/*
 * Drives the background in one of three modes. Only Parallax animates: it scrolls each layer's
 * texture vertically at its own speed while RoadManager.running is true. Init shows the layers and
 * caches their shared materials for Parallax, or hides every layer for the other modes; switchBG
 * cycles the mode and reruns Init.
 */
using UnityEngine;

public class ScrollingBG : MonoBehaviour
{

    public enum BackgroundType
    {
        Parallax,
        ColorMix,
        Round
    }

    public BackgroundType backgroundType;
    public GameObject[] scrollBGs;
    /// <summary>
    /// This array matches scrollBGs by index, so it needs at least as many entries as there are
    /// cached materials.
    /// </summary>
    public float[] speeds;

    Material[] mats;


    private int hueVal;

    void Start()
    {
        Init();
    }
    void FixedUpdate()
    {
        if (RoadManager.running)
        {
            switch (backgroundType)
            {
                case BackgroundType.Parallax:
                    for (int i = 0; i < mats.Length; i++)
                    {
                        // The offset comes from Time.time rather than accumulating, so the call
                        // rate does not change it. The % 1 keeps it in [0, 1): speed 0.25 at 6 s
                        // gives 1.5 % 1 = 0.5.
                        mats[i].SetTextureOffset("_MainTex", new Vector2(0, (Time.time * speeds[i]) % 1));
                    }
                    break;
                case BackgroundType.ColorMix:

                    break;
                case BackgroundType.Round:

                    break;
            }
        }
    }

    void switchBG()
    {
        switch (backgroundType)
        {
            case BackgroundType.Parallax:
                backgroundType = BackgroundType.ColorMix;
                break;
            case BackgroundType.ColorMix:
                backgroundType = BackgroundType.Round;
                break;
            case BackgroundType.Round:
                backgroundType = BackgroundType.Parallax;
                break;
            default:
                break;
        }
        Init();

    }

    void Init()
    {
        switch (backgroundType)
        {
            case BackgroundType.Parallax:
                gameObject.SetActive(true);
                // At quality levels 0 and 1, only the first layer is activated and scrolled; the
                // others are left as they were.
                if (QualitySettings.GetQualityLevel() <= 1)
                {
                    mats = new Material[1];
                    scrollBGs[0].SetActive(true);
                    // sharedMaterial is the material every renderer using it shares, so the scroll
                    // also shows on any other renderer with that material.
                    mats[0] = scrollBGs[0].GetComponent<Renderer>().sharedMaterial;
                }
                else
                {
                    mats = new Material[scrollBGs.Length];
                    for (int i = 0; i < scrollBGs.Length; i++)
                    {
                        scrollBGs[i].SetActive(true);
                        mats[i] = scrollBGs[i].GetComponent<Renderer>().sharedMaterial;
                    }
                }
                break;
            case BackgroundType.ColorMix:
                for (int i = 0; i < scrollBGs.Length; i++)
                {
                    scrollBGs[i].SetActive(false);
                }
                break;
            case BackgroundType.Round:
                for (int i = 0; i < scrollBGs.Length; i++)
                {
                    scrollBGs[i].SetActive(false);
                }
                break;
            default:
                break;
        }
    }
}
