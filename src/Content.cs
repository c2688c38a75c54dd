/// <summary>
/// One piece of road content, 14 road units long.
/// </summary>
public class Content
{
    public Obstacle[] obstacles;
    public ScorePoint[] scorePoints;
}
