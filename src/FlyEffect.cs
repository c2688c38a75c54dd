/*
 * Pooled sprite that flies between two points while fading, then adds the score it carries to
 * GameData and despawns into the "FlyScore" pool. SetupAnimation must be called after each spawn
 * to set the path, start time and score.
 */
using UnityEngine;
using PathologicalGames;

public class FlyEffect : MonoBehaviour {

    private Vector3 target;
    private Vector3 from;
    private float startTime;
    private float journeyLength;
    private SpriteRenderer sprite;

    private float speed = 1.5f;
    private float alpha = 1;
    private float score = 0;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        if (samePosition(target, transform.position))
        {
            PoolManager.Pools["FlyScore"].Despawn(transform);
            GameData.instance.IncreaseScore(score);
            // Zeroing the score after adding it means a repeat arrival check cannot add it twice.
            score = 0;
        }

        float distCovered = (Time.time - startTime) * speed;
        // Fraction of journey completed equals current distance divided by total distance.
        float fracJourney = distCovered / journeyLength;

        // Set our position as a fraction of the distance between the markers.
        transform.position = Vector3.Lerp(from, target, fracJourney);

        // The fade is per frame, so its speed depends on frame rate: at 60 fps alpha reaches 0
        // after 50 frames, under one second.
        alpha -= 0.02f;

        sprite.color = new Color(1, 1, 1, alpha);
    }

    public void SetupAnimation(Vector3 fromP, Vector3 toP, float pointScore)
    {
        alpha = 1;

        from = fromP;
        target = toP;

        startTime = Time.time;
        journeyLength = Vector3.Distance(transform.position, target);

        score = pointScore;
    }

    private bool samePosition(Vector3 a, Vector3 b)
    {
        Vector3 diff = a - b;
        float ep = 0.01f;
        if (Mathf.Abs(diff.x) < ep && Mathf.Abs(diff.y) < ep)
            return true;
        return false;
    }
}
