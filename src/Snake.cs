/*
 * Plays a one-second burst. Init rotates the holder to the given angle, enlarges the sprite, and
 * starts it drifting upward while fading. suicide then restores rotation, position and scale,
 * hides the sprite and stops the motion.
 */
using UnityEngine;

public class Snake : MonoBehaviour
{
    public GameObject centerSprite;
    public GameObject center;
    public SpriteRenderer sprite;
    private float alpha;
    private Vector3 target;
    private bool falling = false;
    private Vector3 savedScale;

    public void Init(float angle)
    {
        centerSprite.SetActive(true);
        alpha = sprite.color.a;
        Invoke("suicide", 1f);
        target = sprite.transform.localPosition + new Vector3(Random.Range(-5, 5), 20, 0);
        center.transform.eulerAngles = new Vector3(0, 0, angle);

        savedScale = sprite.transform.localScale;
        sprite.transform.localScale = savedScale * 1.5f;

        falling = true;
    }

    void Update()
    {
        if (falling)
        {
            // Using Time.deltaTime as the Lerp factor covers a fixed share of the remaining gap
            // each frame, so the movement slows near the target: about 1/60 of the gap per frame
            // at 60 fps. The alpha below eases toward zero the same way.
            sprite.transform.localPosition = Vector3.Lerp(sprite.transform.localPosition, target, Time.deltaTime);
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            alpha = Mathf.Lerp(alpha, 0, Time.deltaTime);

        }
    }

    void suicide()
    {
        center.transform.eulerAngles = Vector3.zero;
        sprite.transform.localPosition = Vector3.zero;
        centerSprite.SetActive(false);
        sprite.transform.localScale = savedScale;
        falling = false;

        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
    }

    public void SetColor(Color color)
    {
        sprite.color = color;
    }
}
