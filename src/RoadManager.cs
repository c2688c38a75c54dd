/*
 * Builds a long road as a Catmull-Rom spline from the child transforms under curves, measures its
 * cumulative length, and moves the player along it by a scalar distance, dist, each frame, pushed
 * sideways along a smoothed normal by input. Obstacles and score or heart items are spawned from
 * pools in chunks ahead of the player, chosen by a difficulty counter that advances as chunks are
 * placed, and the oldest chunks are despawned first. A trail of recent positions feeds the snake
 * drawer; a collision pauses the game, and continuing rewinds dist back from the crash site by a
 * slider fraction. Start must run first, because getPosition and every placement method read the
 * points and distances it builds; it then invokes reset, pauseWithMusic and loadStartUI in that
 * order.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class RoadManager : MonoBehaviour {
    public static int maxDifficulty = 50;
    public static int maxDifficultyInTestMode = 25;

    public ObscuredInt continues;
    /// <summary>
    /// speed is the number of road units dist advances per second in Update, and it also sets the
    /// spacing of the rebuilt trail in clearHistoryBasedOnLine.
    /// </summary>
    int drawEnd = 3, speed = 4;
    /// <summary>
    /// Starting distance along the road; reset and Start put dist here, and the first content chunk
    /// is placed 10 units after it.
    /// </summary>
    float origin = 5;
    bool rewindMode = false;
    VectorLine road, roadOverlay;
    public Material lineMaterial, lineMaterialOverlay;
    List<Vector3> points;
    Vector3[] pointsForSpline;
    /// <summary>
    /// Segment names are looked up in the dictionary from loadCurves and repeated in this order;
    /// each name must match a child of curves, or the lookup throws.
    /// </summary>
    String[] segmentOrder = { "straight", "straight", "right", "right", "left", "left" };
    public Transform curves, player;
    int drawStart;
    float dist;
    List<Vector3> pointsToDraw;
    /// <summary>
    /// Cumulative arc length at each entry of points, filled by calculateDistances; getPosition
    /// searches it to turn a distance into a position.
    /// </summary>
    float[] distances;
    public GameObject obstaclePrefab;
    public GameObject obstacleSquarePrefab;
    public GameObject obstacleYellowCubePrefab;
    public GameObject obstacleYellowCubeBigPrefab;
    public GameObject obstacleBarPrefab;
    public GameObject obstacleSimpleSquarePrefab;
    Vector3 zOffset = new Vector3(0, 0, -0.1f);
    float offsetLimt = 2f;
    /// <summary>
    /// Road distance where the next content chunk starts; each chunk moves it forward by 14.
    /// </summary>
    float contentPlacementPos;
    public InputHandler inputHandler;
    float emissionTime = 0.1f;
    Camera cam;
    float lastUpdate;
    /// <summary>
    /// Trail of recent player positions, oldest first, kept at historyLength entries and handed to
    /// snakeDrawer.
    /// </summary>
    List<Vector3> history;
    List<float> historyDistances;
    public SnakeDrawer snakeDrawer;
    List<Vector3> historyDeath;
    /// <summary>
    /// usedLevels holds the segment indices already drawn at the current difficulty, so
    /// placeContent can avoid repeats; adjustDifficulty empties it.
    /// </summary>
    List<int> usedLevel = new List<int>();
    public static bool running = false;
    int historyLength = 60;
    int historyDeathLength = 500;
    List<int> usedLevels = new List<int>();
    bool isFirstDraw = true;
    bool changeDiff = true;
    public bool godMode = false;
    public bool isTestVersion;
    /// <summary>
    /// Difficulty chooses which content level placeContent draws from; it starts at startDiff and
    /// is raised by adjustDifficulty.
    /// </summary>
    int difficulty = RoadManager.startDiff;
    int difficultyLength = 3, increaseDifficultyLength = 3;
    Vector3 previousNoSinePos = Vector3.zero;
    float crashSite;
    int contentAgeThreshold = 4;
    /// <summary>
    /// Longest rewind in road units; the slider value, 0 to 1, scales it.
    /// </summary>
    float maxRewind = 14;
    /// <summary>
    /// Number of spline points drawn per frame in updateRoad; Start sets it again from the screen
    /// width.
    /// </summary>
    int drawingDistance = 30;
    /// <summary>
    /// The road line is drawn only while this is above zero or the road is blinking; Update lowers
    /// it by 0.01 per frame, and upgradeRoadColor sets it back to 1.
    /// </summary>
    float alphaRoad = 1f;
    /// <summary>
    /// Direction of travel along the road, +1 or -1; the D key flips it in Update.
    /// </summary>
    int dir = 1;
    public static RoadManager instance;
    public GameObject scoreItemPrefab, heartItemPrefab;
    [HideInInspector]
    public static bool tutorialModeFirstStart {
        get {
            return PlayerPrefs.GetInt("tutorialModeFirstStart", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt("tutorialModeFirstStart", value ? 1 : 0);
        }
    }
    public static bool tutorialModeHelpScreen = false;
    String namePause = "Pause";
    String god = "God";
    int useSegment;
    bool advancedLevel = false;
    public bool passed = false;
    bool bonusLevel = false;
    bool heartGot = false;
    public int level = 0;
    int takeLevel;
    public static int startDiff;
    public static int startSegment;
    int contentPlaced = 0;

    /// <summary>
    /// A chunk count of contentLevelSize[takeLevel] moves difficulty up by one, up to 28, then it
    /// swings back. Example: 27 goes to 28, then 28 goes to 29 and is set to 27, so from then on it
    /// alternates between 27 and 28.
    /// </summary>
    private void adjustDifficulty() {
        if (changeDiff && contentPlaced == Segments.contentLevelSize[takeLevel]) {
            if (difficulty <= 28) {
                difficulty++;
            }
            if (difficulty == 29) {
                difficulty = 27;
            }
            contentPlaced = 0;
            // A fresh list, so segments from the previous difficulty no longer count as used.
            usedLevels = new List<int>();

            // Reaching one of these difficulties makes the next chunk a bonus chunk and clears
            // passed, so the next upgradeRoadColor call raises the level.
            if (difficulty == 1 || difficulty == 2 || difficulty == 3 || difficulty == 6 || difficulty == 8 ||
                difficulty == 11 || difficulty == 14 || difficulty == 17 || difficulty == 18 || difficulty == 20 ||
                difficulty == 22 || difficulty == 27) {
                bonusLevel = true;
                passed = false;
            }
        }
    }

    /// <summary>
    /// Runs only while passed is false. level goes up by one and picks a texture cyclically, so
    /// with 4 textures level 1 uses index 0 and level 5 uses index 0 again.
    /// </summary>
    public void upgradeRoadColor() {
        if (!passed) {

            ++level;
            int trimLevel = level - 1 < 0 ? 0 : level - 1;
            int indexRoadMat = trimLevel % roadTexture.Length;
            int indexRoadMatOverlay = trimLevel % roadTexture.Length;

            lineMaterial.SetTexture("_MainTex", roadTexture[indexRoadMat]);
            lineMaterialOverlay.SetTexture("_MainTex", roadTexture[indexRoadMatOverlay]);
            // Kept so unBlinkRoad can put this texture back after the blink frames.
            oldBlink = roadTexture[indexRoadMatOverlay];
            alphaRoad = 1f;


        }
    }
    /// <summary>
    /// Uniform Catmull-Rom segment running from p1 to p2, with p0 and p3 shaping the tangents. u
    /// goes from 0 to (segments-1)/segments, so p2 itself is left out and becomes the first point
    /// of the next window; z stays 0.
    /// </summary>
    private Vector3[] PointsOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, int segments) {
        Vector3[] arrPoints = new Vector3[segments];
        Vector3 point = Vector3.zero;
        for (int i = 0; i < arrPoints.Length; i++) {
            float u = (float)i / (float)arrPoints.Length;
            float uSqrd = u * u;
            float uCubed = uSqrd * u;
            point.x = 0.5f * ((2 * p1.x) + (-p0.x + p2.x) * u + (2 * p0.x - 5 * p1.x + 4 * p2.x - p3.x) * uSqrd + (-p0.x + 3 * p1.x - 3 * p2.x + p3.x) * uCubed);
            point.y = 0.5f * ((2 * p1.y) + (-p0.y + p2.y) * u + (2 * p0.y - 5 * p1.y + 4 * p2.y - p3.y) * uSqrd + (-p0.y + 3 * p1.y - 3 * p2.y + p3.y) * uCubed);
            arrPoints[i] = point;
        }
        return arrPoints;
    }
    /// <summary>
    /// Cross product with +z turns the direction 90 degrees clockwise in the x-y plane. Example: a
    /// direction of (1,0,0) gives (0,-1,0), the right-hand side when heading along +x.
    /// </summary>
    Vector3 normalVector(Vector3 a, Vector3 b) {
        Vector3 direction = b - a;
        Vector3 z = new Vector3(0, 0, 1);
        return Vector3.Cross(direction, z);
    }
    /// <summary>
    /// Unit normal of the spline piece that contains dist, measured from the interpolated point to
    /// the next spline point; it needs index+1 to lie inside points.
    /// </summary>
    Vector3 normalVectorByDist(float dist) {
        int i;
        Vector3 a = getPosition(dist, out i);
        int j = i + 1;
        Vector3 b = points[j];
        Vector3 normal = normalVector(a, b).normalized;
        return normal;
    }
    float anglebyDist(float dist) {
        int i;
        Vector3 a = getPosition(dist, out i);
        int j = i + 1;
        Vector3 b = points[j];

        Vector3 direction = b - a;
        // Rad2Deg converts radians to degrees. The minus 90 makes a path pointing up (+y) read as
        // zero. Atan only covers -90..90, so 180 is added when x is negative. A vertical segment
        // (x == 0) divides by zero and relies on float infinity, giving 0 or -180.
        float angle = Mathf.Rad2Deg * Mathf.Atan(direction.y / direction.x) - 90;
        if (direction.x < 0) {
            angle += 180;
        }
        return angle;
    }
    /// <summary>
    /// origin is the chunk start captured before contentPlacementPos moves forward by 14, and every
    /// obstacle and item offset is added to it. adjustDifficulty runs before contentPlaced is
    /// incremented, so the level-size check sees the count of earlier chunks.
    /// </summary>
    void placeContent() {
        float origin = this.contentPlacementPos;
        Content next = Segments.randomContentTest();
        contentPlacementPos += 14f;
        adjustDifficulty();
        contentPlaced = contentPlaced + 1;
        if (isTestVersion) {
            next = Segments.randomContentTest();
        } else if (bonusLevel) {

            // Random.Range with int bounds excludes the upper bound. After index 9 is drawn, or
            // below level 2, the range is cut by one so the last bonus entry can't come up, and
            // that drops heartGot again.
            int j;
            if (heartGot || level < 2) {
                j = UnityEngine.Random.Range(0, Segments.contentCount[Segments.bonusLevel] - 1);
                heartGot = false;
            } else {
                j = UnityEngine.Random.Range(0, Segments.contentCount[Segments.bonusLevel]);
                if (j == 9) {
                    heartGot = true;
                }
            }
            next = Segments.randomContent(Segments.bonusLevel, j);
            bonusLevel = false;
            // Undoes the increment above, so bonus chunks don't count toward the difficulty step.
            contentPlaced--;
        } else if (difficulty < maxDifficulty) {
            takeLevel = difficulty;
            bool hasBeenExist = true;
            int maxLoopPossibleRandom = 0;
            do {
                useSegment = UnityEngine.Random.Range(0, Segments.contentCount[takeLevel]);
                hasBeenExist = true;
                for (int i = 0; i < usedLevels.Count; i++) {
                    if (usedLevels[i] == useSegment) {
                        hasBeenExist = false;
                    }
                }
                maxLoopPossibleRandom++;
            } while (!hasBeenExist && maxLoopPossibleRandom < 100);
            usedLevels.Add(useSegment);
            next = Segments.randomContent(takeLevel, useSegment);
        } else {
            if (!advancedLevel) {
                useSegment = startSegment;
                takeLevel = difficulty;
                advancedLevel = true;
            }
            print("Takelevel: " + takeLevel);
            print("useSegment: " + useSegment);
            next = Segments.randomContent(takeLevel, useSegment);
            useSegment++;

            if (Segments.contentCount[takeLevel] <= useSegment) {
                if (changeDiff)
                    takeLevel++;
                useSegment = startSegment;
            }

            if (takeLevel > 27) {
                takeLevel = 25;
            }
        }

        // Spawned transforms are kept in arrays per chunk so removeOldContent can later despawn a
        // whole chunk into the matching pools.
        Transform[] placedObstacles = new Transform[next.obstacles.Length];
        Transform[] placedScorePoints = new Transform[next.scorePoints.Length];
        for (int i = 0; i < next.obstacles.Length; i++) {
            Obstacle obs = next.obstacles[i];
            float obsPos = origin + obs.pos;
            int index;
            // Each obstacle sits at the road point for its distance, moved sideways along the
            // normal by obs.offset, with zOffset bringing it toward the camera in front of the
            // road.
            Vector3 vector = getPosition(obsPos, out index);

            Vector3 normal = normalVectorByDist(obsPos);

            float angle = anglebyDist(obsPos);
            Transform instance;
            switch (obs.obstacleType) {
                case ObstacleType.Bar:
                    instance = PoolManager.Pools["ObstaclesBar"].Spawn(obstacleBarPrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
                case ObstacleType.SimpleSquare:
                    instance = PoolManager.Pools["ObstaclesSimpleSquare"].Spawn(obstacleSimpleSquarePrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
                case ObstacleType.Square:
                    instance = PoolManager.Pools["ObstaclesSquare"].Spawn(obstacleSquarePrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
                case ObstacleType.YellowCube:
                    instance = PoolManager.Pools["ObstaclesYellowCube"].Spawn(obstacleYellowCubePrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
                case ObstacleType.YellowCubeBig:
                    instance = PoolManager.Pools["ObstaclesYellowCubeBig"].Spawn(obstacleYellowCubeBigPrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
                default:
                    instance = PoolManager.Pools["Obstacles"].Spawn(obstaclePrefab.transform, vector + normal * obs.offset + zOffset, Quaternion.identity);
                    break;
            }
            MovingObstacle movingObstacle = instance.gameObject.GetComponent<MovingObstacle>();
            // The road's own angle is added to the obstacle's angle so rotations stay relative to
            // the road direction.
            instance.localEulerAngles = new Vector3(0, 0, angle + obs.angle);
            instance.localScale = new Vector3(obs.scaleX, obs.scaleY, 1);
            movingObstacle.setType(obs.obstacleType);
            if (obs.moving) {
                movingObstacle.move(obs.moveDelta);
            }
            if (obs.rotating) {
                movingObstacle.rotate();
            }
            if (obs.obstacleType == ObstacleType.Text) {
                movingObstacle.setLevel(level);
            }
            movingObstacle.init();
            placedObstacles[i] = instance;
        }
        for (int i = 0; i < next.scorePoints.Length; i++) {
            ScorePoint point = next.scorePoints[i];
            float scorePos = origin + point.pos;
            int index;
            Vector3 vector = getPosition(scorePos, out index);
            Vector3 normal = normalVectorByDist(scorePos);
            Transform instance;
            // Hearts follow the road angle, while score items stay unrotated and get their color
            // through MusicScale.Init.
            if (point.color.Equals(ScoreColorPointType.Heart)) {
                float angle = anglebyDist(scorePos);
                instance = PoolManager.Pools["HeartItems"].Spawn(heartItemPrefab.transform, vector + normal * point.offset + zOffset, Quaternion.identity);
                instance.localEulerAngles = new Vector3(0, 0, angle);
            } else {
                instance = PoolManager.Pools["ScoreItems"].Spawn(scoreItemPrefab.transform, vector + normal * point.offset + zOffset, Quaternion.identity);
                MusicScale script = instance.gameObject.GetComponent<MusicScale>();
                instance.localEulerAngles = new Vector3(0, 0, 0);

                script.Init(point.color);
            }

            placedScorePoints[i] = instance;
        }
        scorePointsPlaced.Add(placedScorePoints);
        obstaclesPlaced.Add(placedObstacles);

    }
    /// <summary>
    /// Maps each child of curves, by name, to the world positions of its own children in child
    /// order. A repeated name throws, because Dictionary.Add refuses duplicate keys.
    /// </summary>
    private Dictionary<String, Vector3[]> loadCurves() {
        Dictionary<String, Vector3[]> result = new Dictionary<string, Vector3[]>();
        foreach (Transform curve in curves) {
            Vector3[] arr = new Vector3[curve.childCount];
            int i = 0;
            foreach (Transform child in curve) {
                arr[i] = child.transform.position;
                i++;
            }
            result.Add(curve.name, arr);
        }
        return result;
    }
    /// <summary>
    /// Every segment after the first is shifted by the current last point and loses its first
    /// entry, so segments chain end to end. The first segment keeps all its points, offset from
    /// zero.
    /// </summary>
    private void addSegment(Vector3[] seg, List<Vector3> points) {
        Vector3 origin = Vector3.zero;
        int start = 0;
        if (points.Count > 0) {
            origin = points[points.Count - 1];
            start = 1;
        }
        for (int i = start; i < seg.Length; i++) {
            points.Add(seg[i] + origin);
        }
    }
    /// <summary>
    /// Adds one control point before the first and one after the last, since each spline window in
    /// makeSpline needs a neighbor on each side; without them the ends of the road would be lost.
    /// </summary>
    private void augmentPoints(List<Vector3> points) {
        points.Insert(0, points[0] - Vector3.one);
        points.Add(points[points.Count - 1] + Vector3.one);
    }
    /// <summary>
    /// Takes count segments, cycling through order. With the six names and count 150 in Start, the
    /// six-name pattern repeats 25 times.
    /// </summary>
    private List<Vector3> combineSplinePoints(Dictionary<String, Vector3[]> points, String[] order, int count) {
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < count; i++) {
            int segIndx = i % order.Length;
            String seg = order[segIndx];
            Vector3[] segPoints = points[seg];
            addSegment(segPoints, result);
        }
        return result;
    }
    /// <summary>
    /// Each run of four control points yields pointCount points, so N control points give
    /// (N-3)*pointCount spline points.
    /// </summary>
    private List<Vector3> makeSpline(List<Vector3> splinePoints, int pointCount) {
        List<Vector3> result = new List<Vector3>();
        for (int i = 0; i < splinePoints.Count - 3; i++) {
            Vector3[] pointsForSpline = PointsOnCurve(splinePoints[i], splinePoints[i + 1], splinePoints[i + 2], splinePoints[i + 3], pointCount);
            result.AddRange(pointsForSpline);
        }
        return result;
    }
    /// <summary>
    /// For an orthographic camera, oneUnit is the world width of one screen pixel. Example: if one
    /// pixel spans 0.01 units, 5 units become 500 pixels. A perspective camera falls back to 50
    /// pixels per unit.
    /// </summary>
    public static int unitsToPixels(float units) {
        Vector3 point1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 point2 = Camera.main.ScreenToWorldPoint(new Vector3(1, 0, 0));
        float oneUnit = Vector3.Distance(point1, point2);
        if (!Camera.main.orthographic)
            return (int)(50 * units);
        else
            return Mathf.RoundToInt(units / oneUnit);
    }
    /// <summary>
    /// distances[i] is the length of the polyline from points[0] to points[i], so distances[0] is 0
    /// and the values never decrease.
    /// </summary>
    void calculateDistances(List<Vector3> points) {
        distances = new float[points.Count];
        float dist = 0f;
        Vector3 old = points[0];
        for (int i = 0; i < points.Count; i++) {
            dist += Vector3.Distance(old, points[i]);
            distances[i] = dist;
            old = points[i];
        }
    }
    /// <summary>
    /// Fills the trail with nearly identical points, each 0.0001 lower, so the drawn snake has no
    /// zero-length pieces. historyDistances is cleared with it.
    /// </summary>
    public void clearHistory(Vector3 pos) {
        history.Clear();
        historyDistances.Clear();
        for (int i = 0; i < historyLength; i++) {
            history.Insert(0, pos + new Vector3(0, -0.0001f, 0) * i);
            historyDistances.Add(0.05f);
        }

    }
    /// <summary>
    /// Rebuilds the trail by sampling back along the road center at steps of speed/60. With speed 4
    /// and 60 entries, the trail covers 4 units behind dist. Inserting at the front keeps the
    /// oldest point first; the first distance entry is measured from Vector3.zero.
    /// </summary>
    public void clearHistoryBasedOnLine(float dist) {
        history.Clear();
        historyDistances.Clear();

        int garbage;
        Vector3 old = Vector3.zero;
        for (int i = 0; i < historyLength; i++) {
            Vector3 point = getPosition(dist - i * 0.016666668f * speed, out garbage);
            history.Insert(0, point);
            historyDistances.Add(Vector3.Distance(point, old));
            old = point;
        }
    }
    /// <summary>
    /// Finds the first cumulative distance above the request and lerps within the piece before it.
    /// Example: for distances 0, 1 and 2.5, a distance of 1.6 stops at i = 2, so index is 1 and t =
    /// (1.6 - 1) / 1.5 = 0.4.
    /// </summary>
    Vector3 getPosition(float distance, out int index) {
        index = 0;
        for (int i = 0; i < distances.Length; i++) {
            if (distances[i] > distance) {
                index = i - 1;
                break;
            }
        }
        float low = distances[index];
        float high = distances[index + 1];
        float newdist = (distance - low) / (high - low);
        return Vector3.Lerp(points[index], points[index + 1], newdist);
    }
    /// <summary>
    /// Despawns every placed chunk and then empties both lists. Pool names must match the ones used
    /// in placeContent; any other type, Text included, goes back to Obstacles.
    /// </summary>
    void removeAllContent() {
        for (int i = 0; i < obstaclesPlaced.Count; i++) {
            Transform[] removeContent = obstaclesPlaced[i];
            foreach (Transform content in removeContent) {
                ObstacleType type = content.GetComponent<MovingObstacle>().getType();
                String pool = "Obstacles";
                switch (type) {
                    case ObstacleType.Square:
                        pool = "ObstaclesSquare";
                        break;
                    case ObstacleType.SimpleSquare:
                        pool = "ObstaclesSimpleSquare";
                        break;
                    case ObstacleType.Bar:
                        pool = "ObstaclesBar";
                        break;
                    case ObstacleType.YellowCube:
                        pool = "ObstaclesYellowCube";
                        break;
                    case ObstacleType.YellowCubeBig:
                        pool = "ObstaclesYellowCubeBig";
                        break;
                }
                PoolManager.Pools[pool].Despawn(content);
            }
        }
        for (int i = 0; i < scorePointsPlaced.Count; i++) {
            Transform[] removeScorePoint = scorePointsPlaced[i];
            foreach (Transform content in removeScorePoint) {
                // Hearts carry no MusicScale and go back to their own pool, as in removeOldContent.
                PoolManager.Pools[content.GetComponent<MusicScale>() == null ? "HeartItems" : "ScoreItems"].Despawn(content);
            }
        }
        obstaclesPlaced.Clear();
        scorePointsPlaced.Clear();
    }
    /// <summary>
    /// Despawns only the oldest chunk of each list, and only when the list holds more than
    /// threshold chunks. Update calls it right after each placement with threshold 2, so at most
    /// two chunks of each kind stay placed after the call.
    /// </summary>
    void removeOldContent(int threshold, float delay) {
        if (obstaclesPlaced.Count > threshold) {
            Transform[] removeContent = obstaclesPlaced[0];
            foreach (Transform content in removeContent) {
                ObstacleType type = content.GetComponent<MovingObstacle>().getType();
                String pool = "Obstacles";
                switch (type) {
                    case ObstacleType.Square:
                        pool = "ObstaclesSquare";
                        break;
                    case ObstacleType.SimpleSquare:
                        pool = "ObstaclesSimpleSquare";
                        break;
                    case ObstacleType.Bar:
                        pool = "ObstaclesBar";
                        break;
                    case ObstacleType.YellowCube:
                        pool = "ObstaclesYellowCube";
                        break;
                    case ObstacleType.YellowCubeBig:
                        pool = "ObstaclesYellowCubeBig";
                        break;
                }
                PoolManager.Pools[pool].Despawn(content);
            }
            obstaclesPlaced.RemoveAt(0);
        }
        if (scorePointsPlaced.Count > threshold) {
            Transform[] removeScorePoint = scorePointsPlaced[0];
            foreach (Transform content in removeScorePoint) {
                MusicScale script = content.GetComponent<MusicScale>();
                if (script == null) {
                    PoolManager.Pools["HeartItems"].Despawn(content);
                    continue;
                }
                PoolManager.Pools["ScoreItems"].Despawn(content);
            }
            scorePointsPlaced.RemoveAt(0);
        }
    }
    List<Vector3> normals;
    List<Transform[]> obstaclesPlaced;
    List<Transform[]> scorePointsPlaced;
    float lastEmit;
    /// <summary>
    /// Mean of the last five normals, which smooths the sideways push at the joints between spline
    /// pieces. Start fills the list with five zero vectors, so the first frames average in zeros.
    /// </summary>
    Vector3 averagedNormals() {
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < normals.Count; i++) {
            sum += normals[i];
        }
        return sum / normals.Count;
    }
    /// <summary>
    /// Bezier curve over all input points, evaluated by repeated linear interpolation, which takes
    /// work on the order of n squared per sample. smoothness is raised to at least 1 and rounded.
    /// Example: 4 points with smoothness 2 give 8 samples, t running from 0 to 1 inclusive.
    /// </summary>
    public List<Vector3> MakeSmoothCurve(List<Vector3> arrayToCurve, float smoothness) {
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        if (smoothness < 1.0f) { smoothness = 1.0f; }

        pointsLength = arrayToCurve.Count;

        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++) {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            points = new List<Vector3>(arrayToCurve);

            for (int j = pointsLength - 1; j > 0; j--) {
                for (int i = 0; i < j; i++) {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }

        return curvedPoints;
    }
    /// <summary>
    /// The payout scales with level, so a level of 0 gives no points. Special items pay with
    /// scoreAmountSpecial and play a separate sound.
    /// </summary>
    public void scoreUp(GameObject scoreItem) {
        MusicScale script = scoreItem.GetComponent<MusicScale>();
        Effects.instance.playScoreEffect(scoreItem.transform.position, script.color);
        script.FadeOut();
        if (script.color == ScoreColorPointType.Special) {
            GameData.instance.IncreaseScore((int)GameData.scoreAmountSpecial * 5 * level);
            InGameUI.instance.PlusScoreEffect((int)GameData.scoreAmountSpecial * 5 * level);
            Audio.instance.PlaySound(Audio.instance.scoreSpecial);
        } else {
            GameData.instance.IncreaseScore((int)GameData.scoreAmount * 5 * level);
            InGameUI.instance.PlusScoreEffect((int)GameData.scoreAmount * 5 * level);
            Audio.instance.PlaySound(Audio.instance.score);
        }
        InGameUI.instance.UpdateScore();
    }
    public void heartUp(GameObject heartItem) {
        HeartEffects script = heartItem.GetComponent<HeartEffects>();
        script.playEffect();
        Audio.instance.PlaySound(Audio.instance.heartItem);
        continues++;
        InGameUI.instance.UpdateHearts();
    }
    /// <summary>
    /// Ignored in god mode and while not running. The death snake is taken from the trail and
    /// crashSite is stored for rewind before pause stops movement; the pause UI comes up one second
    /// later.
    /// </summary>
    public void collision() {
        if (godMode || !running)
            return;
        makeDeathSnake(history, anglebyDist(dist));
        crashSite = dist;
        Audio.instance.PlaySound(Audio.instance.crash);
        // Range(0, 4) with ints returns 0 to 3, so each of the four extra crash sounds has an
        // equal chance.
        int decide = UnityEngine.Random.Range(0, 4);
        switch (decide) {
            case 0:
                Audio.instance.PlaySound(Audio.instance.crash2);
                break;
            case 1:
                Audio.instance.PlaySound(Audio.instance.crash3);
                break;
            case 2:
                Audio.instance.PlaySound(Audio.instance.crash4);
                break;
            default:
                Audio.instance.PlaySound(Audio.instance.crash5);
                break;
        }
        inputHandler.reset();
        pause();
        this.Invoke("loadPauseUI", 1f);
        Audio.instance.Vibrate();

    }
    bool isRoad = true, isSnake = true, isObstacle = true;
    int toggleMode = 1;
    public Texture[] roadTexture;
    public Texture[] road_lights;
    bool isBlinking = false;
    Texture oldBlink;

    int indexBlinking = 0;
    /// <summary>
    /// Runs itself again through Invoke every 0.08 seconds, showing the next road_lights texture
    /// with alpha falling by 0.2 per step: step 0 is at alpha 1 and step 4 at 0.2. After the last
    /// frame, unBlinkRoad restores the saved texture.
    /// </summary>
    public void blinkingRoad() {
        isBlinking = true;
        // If a call arrives after the frames have run out, this resets the index to 0 before it is
        // used.
        if (indexBlinking >= road_lights.Length)
            unBlinkRoad();
        lineMaterialOverlay.SetTexture("_MainTex", road_lights[indexBlinking]);
        lineMaterialOverlay.SetColor("_Color", new Color(1f, 1f, 1f, 1f - (indexBlinking * 0.2f)));
        ++indexBlinking;
        if (indexBlinking >= road_lights.Length) {
            this.Invoke("unBlinkRoad", 0.08f);
        } else {
            this.Invoke("blinkingRoad", 0.08f);
        }

    }
    void unBlinkRoad() {
        isBlinking = false;
        indexBlinking = 0;
        lineMaterialOverlay.SetTexture("_MainTex", oldBlink);
        lineMaterialOverlay.SetColor("_Color", Color.white);
    }
    /// <summary>
    /// Example: with the slider at 0.5, dist goes 7 units back from the crash site.
    /// </summary>
    void rewind() {
        dist = crashSite - (InGameUI.instance.getSliderVal() * maxRewind);
    }
    void makeDeathSnake(List<Vector3> snakeData, float angle) {
        historyDeath = new List<Vector3>();
        snakeDrawer.drawSpecialSnake(historyDeath, snakeData, angle);
    }

    public void startGame() {
        running = true;
        startDrawSnake = true;
        lastUpdate = Time.time;
    }
    /// <summary>
    /// A crash within the first 28 units of road always leads to game over, even with continues
    /// left.
    /// </summary>
    public void loadPauseUI() {
        if (dist > 28) {
            if (continues > 0) {


                InGameUI.instance.LoadPause(true);
            } else {
                InGameUI.instance.LoadGameoverMenu();
            }
        } else {
            InGameUI.instance.LoadGameoverMenu();
        }
    }
    public void loadStartUI() {
        if (InGameUI.instance != null) {
            InGameUI.instance.EnableStartMenu();
        }

    }
    public void exit() {
        snakeDrawer.clearSnake();
    }
    public void pause() {
        Common.stateMusicBG = Common.StateMusic.None;
        Audio.instance.PlayTheme(0f);
        running = false;
    }
    public void pauseWithMusic() {
        running = false;
    }
    public void unpause() {
        Common.stateMusicBG = Common.StateMusic.GameNotPrelude;
        Audio.instance.PlayTheme(0);
        running = true;
    }
    /// <summary>
    /// Touch input stays off for 0.25 seconds after resuming, so the tap that resumed isn't read as
    /// steering.
    /// </summary>
    public void again() {
        rewindMode = false;
        running = true;
        inputHandler.isEnableTouch = false;
        this.Invoke("delayForEnableTouchControl", 0.25f);
    }
    void delayForEnableTouchControl() {
        inputHandler.isEnableTouch = true;
    }
    /// <summary>
    /// Update keeps rewinding from the crash site while this flag is set, until again clears it.
    /// </summary>
    public void continueGame() {
        rewindMode = true;
    }
    /// <summary>
    /// Needs the points and distances built in Start, since clearHistory reads getPosition. passed
    /// is cleared before upgradeRoadColor, so level ends at 1 and the first road texture is
    /// applied.
    /// </summary>
    public void reset() {
        inputHandler.reset();
        continues = 2;
        int garbage;
        clearHistory(getPosition(origin, out garbage));
        dist = origin;
        running = true;
        difficulty = startDiff;
        contentPlaced = 0;
        contentPlacementPos = origin + 10f;
        removeAllContent();
        level = 0;
        bonusLevel = false;
        passed = false;
        takeLevel = startDiff;
        useSegment = startSegment;
        upgradeRoadColor();
        GameData.instance.ResetScore();
        GameData.instance.resetContinue();
    }
    void Start() {
        continues = 2;
        Shader.WarmupAllShaders();
        normals = new List<Vector3>();
        for (int i = 0; i < 5; i++) {
            normals.Add(Vector3.zero);
        }
        // Wider screens draw more spline points per frame.
        if (Screen.currentResolution.width <= 640) {
            drawingDistance = 60;
        } else if (Screen.currentResolution.width <= 1080) {
            drawingDistance = 70;
        } else {
            drawingDistance = 80;
        }
        // Lower quality levels use a shorter trail, which gives the snake fewer points to draw.
        int quality = QualitySettings.GetQualityLevel();
        if (quality == 0) {
            historyLength = 45;
        } else if (quality == 1) {
            historyLength = 50;
        } else {
            historyLength = 60;
        }
        obstaclesPlaced = new List<Transform[]>();
        scorePointsPlaced = new List<Transform[]>();
        instance = this;
        history = new List<Vector3>();
        historyDistances = new List<float>();
        // Sets up a trail of historyLength points before the road exists; reset rebuilds it on the
        // road.
        clearHistory(Vector3.zero);
        cam = Camera.main;
        if (isTestVersion) {
            Segments.initContentTest();
        } else {
            Segments.initContent();
        }
        
        pointsToDraw = new List<Vector3>();
        Dictionary<String, Vector3[]> curvesArrays = loadCurves();
        // Control points are chained, padded at both ends, then sampled at 40 points per window to
        // form the road, and the cumulative lengths are computed last.
        List<Vector3> splineCurvePoints = combineSplinePoints(curvesArrays, segmentOrder, 150);
        augmentPoints(splineCurvePoints);
        print(splineCurvePoints.Count);
        points = makeSpline(new List<Vector3>(splineCurvePoints), 40);
        calculateDistances(points);

        pointsToDraw.AddRange(points.GetRange(0, 2));
        
        VectorLine.canvas3D.sortingOrder = -1;
        dist = origin;
        snakeDrawer.initSpecialSnake();


        // These delayed calls run in time order: reset puts running to true, pauseWithMusic sets
        // it false again, then the start menu is loaded.
        this.Invoke("reset", 0.02f);
        this.Invoke("pauseWithMusic", 0.1f);

        road = new VectorLine("road", pointsToDraw, lineMaterialOverlay, unitsToPixels(5), LineType.Continuous, Joins.Weld);
        roadOverlay = new VectorLine("roadOverlay", new List<Vector3>(pointsToDraw), lineMaterial, unitsToPixels(5), LineType.Continuous, Joins.Weld);
        
        this.Invoke("loadStartUI", 0.2f);
    }

    public GameObject snakeGO;
    public Camera cameraUI;

    void Update() {
        float snakeForward, val = 0;
        int index;
        Vector3 vector;
        // D flips the direction of travel, so dist can also move backward.
        if(Input.GetKeyDown(KeyCode.D)) {
            dir = -dir;
        }

        // While rewinding, the player sits on the road center at the rewound distance and the
        // trail is rebuilt from the road, not from past input.
        if (rewindMode) {
            rewind();
            vector = getPosition(dist, out index);
            player.position = vector;

            clearHistoryBasedOnLine(dist);
            snakeDrawer.drawSnake(history);

            updateRoad(index);
        } else if (running || ((tutorialModeFirstStart || tutorialModeHelpScreen) && isFirstDraw)) {
            isFirstDraw = false;
            Vector3 oldPosition = player.position;
            
            snakeForward = inputHandler.handleInput(out val);

            dist += dir*speed * Time.smoothDeltaTime;

            // dist is kept at zero or more, so getPosition never searches below the start of the
            // road.
            if (dist < 0) {
                dist = 0;
            }
            vector = getPosition(dist, out index);


            // Dropping the oldest normal and adding the newest keeps the five-sample window used
            // by averagedNormals.
            normals.RemoveAt(0);
            normals.Add(normalVectorByDist(dist));

            player.position = vector + averagedNormals() * (val + snakeForward);

            float timePassed = Time.time - lastEmit;
            // The trail stays at a fixed length: the oldest position goes out and the current one
            // comes in.
            history.RemoveAt(0);
            history.Add(player.position);
            // A new chunk is placed once fewer than 10 units are left before contentPlacementPos,
            // and the road window is refreshed only then.
            if (contentPlacementPos - dist < 10f) {
                if (isObstacle) {
                    placeContent();
                    removeOldContent(2, 1f);
                }
                updateRoad(index);

            }
            // Score also rises with time, scaled by level.
            if (GameData.instance.IncreaseScore(Time.deltaTime * level * 2) && InGameUI.instance != null) {
                InGameUI.instance.UpdateScore();
            }
        } else {

            return;
        }

        if (startDrawSnake)
            snakeDrawer.drawSnake(history);
        // The camera follows the road point, 1 unit above it, not the sideways-shifted player, and
        // keeps its own z.
        cam.transform.position = new Vector3(vector.x, vector.y + 1f, cam.transform.position.z);
        if(alphaRoad > 0 || isBlinking) {
            if (isRoad) {
                road.Draw3D();
            }
        }
        if (!isBlinking)
            alphaRoad -= 0.01f;
        
    }
    /// <summary>
    /// Takes drawingDistance points starting a fifth of that distance behind the player. Example:
    /// with 70, it starts 14 points back, and near the end of the road the window is moved so it
    /// ends one point before the last.
    /// </summary>
    private void updateRoad(int index) {
        road.points3.Clear();
        roadOverlay.points3.Clear();
        int offset = index - drawingDistance / 5;
        if (offset < 0)
            offset = 0;
        if (offset + drawingDistance > points.Count) {
            offset = points.Count - drawingDistance - 1;
        }
        
        roadOverlay.points3.AddRange(points.GetRange(offset, drawingDistance));
        if(isRoad)
            roadOverlay.Draw3D();
        road.points3.AddRange(points.GetRange(offset, drawingDistance));
    }

    bool startDrawSnake = false;
    /// <summary>
    /// Toggles running directly, leaving music and UI as they are.
    /// </summary>
    public void PauseHidden() {
        running = !running;
    }
}
