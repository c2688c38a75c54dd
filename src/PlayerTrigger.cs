using UnityEngine;

/// <summary>
/// On the player: hands what it runs into to RoadManager. A score item scores, a heart adds a
/// continue, the level marker raises the level once and blinks the road, any other obstacle crashes.
/// </summary>
public class PlayerTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        RoadManager road = RoadManager.instance;
        MovingObstacle obstacle = other.GetComponent<MovingObstacle>();
        if (other.GetComponent<MusicScale>() != null)
        {
            road.scoreUp(other.gameObject);
        }
        else if (other.GetComponent<HeartEffects>() != null)
        {
            road.heartUp(other.gameObject);
        }
        else if (obstacle != null && obstacle.getType() == ObstacleType.Text)
        {
            road.upgradeRoadColor();
            road.passed = true;
            road.blinkingRoad();
        }
        else if (obstacle != null)
        {
            road.collision();
        }
    }
}
