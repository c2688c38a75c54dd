/// <summary>
/// One obstacle of a content piece: pos along the road from the piece's start, offset across it
/// (within the road's 2 units either side).
/// </summary>
public class Obstacle
{
    public float pos;
    public float offset;
    public ObstacleType obstacleType;
    public float scaleX = 1;
    public float scaleY = 1;
    public bool moving;
    public float moveDelta;
    public bool rotating;
    public float angle;
}
