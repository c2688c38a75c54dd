/*
 * Pooled score-burst effect whose behaviour is chosen by scoreStyle. When PoolManager spawns it,
 * OnSpawned plays Animation clips or LeanTween scale-and-fade tweens on the rings in rounds, then
 * schedules suicide. suicide resets the rings and despawns into the pool named by namePool. For
 * type4, Awake records each ring's starting scale so reset can restore it before each reuse.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ScoreEffect : MonoBehaviour
{
    public enum ScoreEffectType
    {
        type1,
        type2,
        type3,
        type4,
        type5
    }

    public ScoreEffectType scoreStyle;
    public float time;
    public float size;
    public GameObject[] rounds;
    private float[] alphas;
    private Vector3[] scales;
    public string namePool = "ScoreEffect";

    public void suicide()
    {
        reset();
        PoolManager.Pools[namePool].Despawn(transform);
    }

    void Awake()
    {
        switch (scoreStyle)
        {
            case ScoreEffectType.type1:

                break;
            case ScoreEffectType.type2:

                break;
            case ScoreEffectType.type3:

                break;
            case ScoreEffectType.type4:
                // type4 needs four rings: these arrays have four slots, and OnSpawned tweens
                // rounds[0] through rounds[3].
                alphas = new float[4];
                scales = new Vector3[4];
                for (int i = 0; i < rounds.Length; i++)
                {
                    alphas[i] = rounds[i].GetComponent<SpriteRenderer>().color.a;
                    scales[i] = rounds[i].transform.localScale;
                }
                break;
        }
    }

    public void OnSpawned()
    {
        switch (scoreStyle)
        {
            case ScoreEffectType.type1:
                Invoke("suicide", 1.5f);
                break;
            case ScoreEffectType.type2:
                GetComponent<Animation>().Play();
                Invoke("suicide", 1f);
                break;
            case ScoreEffectType.type3:
                // If the first ring is null, the clips are skipped but the despawn is still
                // scheduled.
                if (rounds[0] != null)
                {
                    // The rings start in reverse order 0.1 s apart: rounds[2] at once, rounds[1]
                    // at 0.1 s, rounds[0] at 0.2 s.
                    StartCoroutine(playAnim(rounds[2].GetComponent<Animation>(), 0f));
                    StartCoroutine(playAnim(rounds[1].GetComponent<Animation>(), 0.1f));
                    StartCoroutine(playAnim(rounds[0].GetComponent<Animation>(), 0.2f));
                }
                Invoke("suicide", 1.5f);
                break;
            case ScoreEffectType.type4:
                if (rounds[0] != null)
                {
                    // The previous use left the rings scaled up and transparent, so they are
                    // restored before tweening again.
                    reset();
                    // Rings are staggered by 0.04 s, and each fade begins 0.04 s after its scale.
                    // With time 0.5, the last fade ends at 0.66 s, before the despawn at 1.3 s.
                    LeanTween.scale(rounds[0], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0f);
                    LeanTween.alpha(rounds[0], 0, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.04f);

                    LeanTween.scale(rounds[1], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.04f);
                    LeanTween.alpha(rounds[1], 0, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);

                    LeanTween.scale(rounds[2], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.08f);
                    LeanTween.alpha(rounds[2], 0, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);

                    LeanTween.scale(rounds[3], Vector3.one * size, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.12f);
                    LeanTween.alpha(rounds[3], 0, time).setEase(LeanTweenType.easeOutExpo).setDelay(0.16f);

                    Invoke("suicide", time + 0.8f);
                }
                break;
            case ScoreEffectType.type5:
                if (rounds[0] != null)
                {
                    StartCoroutine(playAnim(rounds[2].GetComponent<Animation>(), 0f));
                    StartCoroutine(playAnim(rounds[1].GetComponent<Animation>(), 0.1f));
                    StartCoroutine(playAnim(rounds[0].GetComponent<Animation>(), 0.2f));
                }
                Invoke("suicide", 1.5f);
                break;
        }
    }

    void reset()
    {
        switch (scoreStyle)
        {
            case ScoreEffectType.type1:

                break;
            case ScoreEffectType.type2:

                break;
            case ScoreEffectType.type3:

                break;
            case ScoreEffectType.type4:
                // Only type4 has state to undo: each ring gets full alpha with its colour kept,
                // and the scale saved in Awake.
                for (int i = 0; i < rounds.Length; i++)
                {
                    Color color = rounds[i].GetComponent<SpriteRenderer>().color;
                    rounds[i].GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 1);
                    rounds[i].transform.localScale = scales[i];
                }
                break;
        }
    }

    IEnumerator playAnim(Animation anim, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Stopping first makes the clip start again from the beginning.
        anim.Stop();
        anim.Play();
    }
}
