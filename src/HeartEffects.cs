/*
 * Swaps a heart sprite for its effect object for one second, then restores the sprite and
 * deactivates this whole object.
 */
using UnityEngine;

public class HeartEffects : MonoBehaviour {

    public GameObject heartEffects;
    public SpriteRenderer heartRender;

    public void playEffect()
    {
        heartRender.enabled = false;
        heartEffects.SetActive(true);
        Invoke("deative", 1);
    }

    private void deative()
    {
        heartEffects.SetActive(false);
        heartRender.enabled = true;
        gameObject.SetActive(false);
    }

}
