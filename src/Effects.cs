/*
 * Singleton that spawns pooled score effects: it picks a prefab and pool name from the point
 * colour, spawns through PoolManager, and tells the spawned ScoreEffect which pool to return to.
 * instance is set in Start, so it is null before then.
 */
using UnityEngine;
using PathologicalGames;

public class Effects : MonoBehaviour
{
    public static Effects instance;

    public GameObject scoreEffect4Prefab;
    public GameObject scoreEffectSpecialPrefab;

    int indexScorePrefab = 4;
    int indexBouncePrefab = 1;

    public void playScoreEffect(Vector3 pos, ScoreColorPointType color)
    {
        GameObject prefab = scoreEffect4Prefab;
        string nameRef = "ScoreEffect";

        // Only Special gets its own prefab and pool; every other colour keeps the default pair set
        // above.
        switch (color)
        {
            case ScoreColorPointType.Special:
                prefab = scoreEffectSpecialPrefab;
                nameRef = "ScoreEffectSpecial";
                break;

            default:
                break;
        }


        Transform newparticle = PoolManager.Pools[nameRef].Spawn(prefab.transform, pos, Quaternion.identity);
        // Without this, the effect would despawn into its default pool name instead of the pool it
        // came from.
        newparticle.GetComponent<ScoreEffect>().namePool = nameRef;
    }

    public void playBounceEffect(Vector3 pos, float angle)
    {
    }
    void Start()
    {
        instance = this;
    }
}
