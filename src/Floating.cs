/*
 * After StartAnim, moves the object's local position back and forth between points on opposite
 * sides of a fixed center, each at a random distance, at constant speed. Whenever Update finds the
 * current target reached within 2 units, it flips sides and picks a new target.
 */
using UnityEngine;

public class Floating : MonoBehaviour
{
    public bool isFloat;
    private float range = 100f;
    private float speed=40f;
    bool toLeft = true;

    private Vector3 target;
    private Vector3 from;
    private Vector3 center;
    private float startTime;
    private float journeyLength;
    private Vector3 preCalculation;

    void Awake()
    {
        center = new Vector3(-31, 56, 0);
    }

    void Update()
    {
        if (isFloat)
        {
            // StartAnim sets target to the current position, so the first Update after it always
            // picks a fresh target.
            if (samePosition(target, transform.localPosition))
            {
                // The int overload of Random.Range returns a whole number from 40 to 139; the
                // upper bound is excluded.
                range = Random.Range(40, 140);
                toLeft = !toLeft;
                if (toLeft)
                {
                    preCalculation = new Vector3(range * Mathf.Cos(0.65449846f), range * Mathf.Sin(0.65449846f), 0f);
                }
                else
                {
                    preCalculation = new Vector3(range * Mathf.Cos(3.796091f), range * Mathf.Sin(3.796091f), 0f);
                }
                target = center + preCalculation;
                startTime = Time.time;
                journeyLength = Vector3.Distance(transform.localPosition, target);
                from = transform.localPosition;
            }

            // At 40 units per second, a 100-unit journey takes 2.5 s. After that, fracJourney
            // exceeds 1 and Lerp clamps it to the target.
            float distCovered = (Time.time - startTime) * speed;
            // Fraction of journey completed equals current distance divided by total distance.
            float fracJourney = distCovered / journeyLength;

            // Set our position as a fraction of the distance between the markers.
            transform.localPosition = Vector3.Lerp(from, target, fracJourney);
        }
    }

    public void StartAnim()
    {
        isFloat = true;
        target = transform.localPosition;
    }

    private bool samePosition(Vector3 a, Vector3 b)
    {
        Vector3 diff = a - b;
        float ep = 2;
        // Only x and y are compared; z is ignored.
        if (Mathf.Abs(diff.x) < ep && Mathf.Abs(diff.y) < ep)
            return true;
        return false;
    }
}
