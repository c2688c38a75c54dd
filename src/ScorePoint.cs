/// <summary>
/// One score item or heart of a content piece, placed like an Obstacle.
/// </summary>
public class ScorePoint
{
    public float pos;
    public float offset;
    public ScoreColorPointType color;
}
