using UnityEngine;

/// <summary>
/// The level data: for each difficulty 0..28 a few pieces, harder as the difficulty grows, and the
/// bonus set at index bonusLevel, whose pieces each start with the level marker.
/// </summary>
public class Segments
{
    public static int bonusLevel = 29;
    public static int[] contentCount;
    public static int[] contentLevelSize;

    static Content[][] contents;

    static ObstacleType[] typesByDifficulty = {
        ObstacleType.SimpleSquare, ObstacleType.Square, ObstacleType.Bar, ObstacleType.YellowCube, ObstacleType.YellowCubeBig
    };

    public static void initContent()
    {
        contents = new Content[bonusLevel + 1][];
        contentCount = new int[bonusLevel + 1];
        contentLevelSize = new int[bonusLevel + 1];
        for (int level = 0; level < bonusLevel; level++)
        {
            contents[level] = new Content[4];
            for (int index = 0; index < contents[level].Length; index++)
                contents[level][index] = makePiece(level, index);
            contentCount[level] = contents[level].Length;
            contentLevelSize[level] = 3;
        }
        contents[bonusLevel] = new Content[10];
        for (int index = 0; index < 10; index++)
            contents[bonusLevel][index] = makeBonusPiece(index);
        contentCount[bonusLevel] = 10;
        contentLevelSize[bonusLevel] = 10;
    }

    /// <summary>
    /// The test version draws from every difficulty.
    /// </summary>
    public static void initContentTest()
    {
        initContent();
    }

    public static Content randomContent(int level, int index)
    {
        return contents[level][index];
    }

    public static Content randomContentTest()
    {
        int level = Random.Range(0, bonusLevel);
        return randomContent(level, Random.Range(0, contentCount[level]));
    }

    /// <summary>
    /// More obstacles and more kinds of them as the level grows; moving ones from level 8, rotating
    /// bars from level 12. Obstacles alternate sides so a lane stays open, and score items sit in it.
    /// </summary>
    static Content makePiece(int level, int index)
    {
        int count = 2 + level / 6;
        int kinds = System.Math.Min(typesByDifficulty.Length, 2 + level / 5);
        Obstacle[] obstacles = new Obstacle[count];
        ScorePoint[] points = new ScorePoint[count];
        for (int i = 0; i < count; i++)
        {
            float side = (i + index) % 2 == 0 ? 1 : -1;
            float pos = 2 + i * 12f / count;
            ObstacleType type = typesByDifficulty[(level + index + i) % kinds];
            bool bar = type == ObstacleType.Bar;
            obstacles[i] = new Obstacle {
                pos = pos,
                offset = side * (bar ? 1.2f : 0.5f + 0.1f * ((level + i) % 10)),
                obstacleType = type,
                scaleX = bar ? 1.5f : 0.6f,
                scaleY = bar ? 0.3f : 0.6f,
                moving = level >= 8 && !bar && i % 2 == 0,
                moveDelta = 0.5f,
                rotating = level >= 12 && bar,
                angle = type == ObstacleType.YellowCube ? 45 : 0
            };
            points[i] = new ScorePoint {
                pos = pos + 6f / count,
                offset = -side * 1.2f,
                color = (index + i) % 3 == 2 ? ScoreColorPointType.Special : ScoreColorPointType.Blue
            };
        }
        return new Content { obstacles = obstacles, scorePoints = points };
    }

    /// <summary>
    /// The level marker across the whole road, then a zigzag of score items; piece 9 adds a heart.
    /// </summary>
    static Content makeBonusPiece(int index)
    {
        Obstacle marker = new Obstacle { pos = 1, offset = 0, obstacleType = ObstacleType.Text, scaleX = 4, scaleY = 0.3f };
        int count = index == 9 ? 6 : 5;
        ScorePoint[] points = new ScorePoint[count];
        for (int i = 0; i < 5; i++)
            points[i] = new ScorePoint {
                pos = 3 + i * 2,
                offset = (i % 2 == 0 ? 1 : -1) * (0.5f + 0.25f * (index % 4)),
                color = i == 2 ? ScoreColorPointType.Special : ScoreColorPointType.Blue
            };
        if (index == 9)
            points[5] = new ScorePoint { pos = 13, offset = 0, color = ScoreColorPointType.Heart };
        return new Content { obstacles = new Obstacle[] { marker }, scorePoints = points };
    }
}
