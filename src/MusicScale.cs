/*
 * Colours a pooled music-note sprite by point type. FadeOut tweens its alpha to zero and
 * deactivates the object a second later, and OnEnable clears isDead so a reused object starts
 * alive.
 */
using UnityEngine;

public class MusicScale : MonoBehaviour
{

    public SpriteRenderer sprite1;
    public ScoreColorPointType color;
    float updateDuration = 0.1f;
    float maxScale = 0.5f;
    float minScale = 0.3f;
    float lastChange;
    bool isDead;

    public Sprite[] colorSprites;

    void OnEnable()
    {
        isDead = false;
    }

    public void Init(ScoreColorPointType color)
    {
        this.color = color;
        // Only Special and Blue change the sprite; other types keep the current one.
        switch (color)
        {
            case ScoreColorPointType.Special:
                sprite1.sprite = colorSprites[1];
                break;
            case ScoreColorPointType.Blue:
                sprite1.sprite = colorSprites[0];
                break;
            default:
                break;
        }
        // Alpha returns to 1 so a sprite faded by an earlier FadeOut shows again.
        sprite1.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    public void FadeOut()
    {
        isDead = true;
        LeanTween.alpha(sprite1.gameObject, 0, 1f).setEase(LeanTweenType.easeOutExpo).setDelay(0.1f);
        Invoke("suicide", 1f);
    }
    void suicide()
    {
        gameObject.SetActive(false);
    }
}
