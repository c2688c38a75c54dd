/// <summary>
/// Each type spawns from its own pool; Text is the level marker.
/// </summary>
public enum ObstacleType
{
    Square,
    SimpleSquare,
    Bar,
    YellowCube,
    YellowCubeBig,
    Text
}
