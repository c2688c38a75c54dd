/// <summary>
/// The kind of each ScorePoint; Segments places Heart only in bonus piece 9.
/// </summary>
public enum ScoreColorPointType
{
    Blue,
    Special,
    Heart
}
