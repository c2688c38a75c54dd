using UnityEngine;

/// <summary>
/// On every obstacle prefab. RoadManager sets the type and the motion after each spawn, then calls
/// init; a reused one starts clean because OnSpawned clears the motion.
/// </summary>
public class MovingObstacle : MonoBehaviour
{
    // Shows the level on the Text obstacle (the level marker); unset on the others.
    public UILabel levelText;
    public float swingSpeed = 2f;
    public float rotateSpeed = 90f;

    private ObstacleType type;
    private bool moving;
    private bool rotating;
    private float moveDelta;
    private Vector3 center;
    private Vector3 across;
    private float startTime;

    public void setType(ObstacleType type)
    {
        this.type = type;
    }

    public ObstacleType getType()
    {
        return type;
    }

    public void move(float delta)
    {
        moving = true;
        moveDelta = delta;
    }

    public void rotate()
    {
        rotating = true;
    }

    /// <summary>
    /// The marker shows the level that passing it reaches.
    /// </summary>
    public void setLevel(int level)
    {
        levelText.text = "Level " + (level + 1);
    }

    /// <summary>
    /// The swing runs across the road, which is the obstacle's own x axis as placed.
    /// </summary>
    public void init()
    {
        center = transform.position;
        across = Quaternion.Euler(0, 0, transform.eulerAngles.z) * Vector3.right;
        startTime = Time.time;
    }

    void OnSpawned()
    {
        moving = false;
        rotating = false;
    }

    void Update()
    {
        if (moving)
            transform.position = center + across * (moveDelta * Mathf.Sin((Time.time - startTime) * swingSpeed));
        if (rotating)
            transform.localEulerAngles += new Vector3(0, 0, rotateSpeed * Time.deltaTime);
    }
}
