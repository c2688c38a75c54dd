// Stand-in for the LeanTween asset-store plug-in: scale and alpha (of a SpriteRenderer) tweens with
// setEase and setDelay, written from the game's calls, run each frame by the engine stand-in.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All tweens share one list that Add hooks into the engine's frame updaters once; each frame ticks
/// them and drops ended ones, and a tween reads its start value when its delay runs out. Only two
/// of LeanTween's ease types exist here.
/// </summary>
public enum LeanTweenType { linear, easeOutExpo }

public class LTDescr
{
    internal GameObject target;
    internal bool alpha, begun;
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    internal Vector3 Value
    {
        get
        {
            SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
            return alpha ? new Vector3(sprite != null ? sprite.color.a : 1, 0, 0) : target.transform.localScale;
        }
        set
        {
            SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
            if (!alpha) target.transform.localScale = value;
            else if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value.x);
        }
    }

    /// <summary>Moves the tween on by one frame; false once it has ended.</summary>
    internal bool Tick()
    {
        if (target == null) return false;
        passed += Time.deltaTime;
        if (passed < delay) return true;
        if (!begun) { from = Value; begun = true; }
        float t = time <= 0 ? 1 : Mathf.Clamp01((passed - delay) / time);
        float e = ease == LeanTweenType.easeOutExpo ? (t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t)) : t;
        Value = Vector3.LerpUnclamped(from, to, e);
        return t < 1;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject target, Vector3 to, float time) { return Add(new LTDescr { target = target, to = to, time = time }); }

    public static LTDescr alpha(GameObject target, float to, float time)
    {
        return Add(new LTDescr { target = target, alpha = true, to = new Vector3(to, 0, 0), time = time });
    }

    static LTDescr Add(LTDescr tween)
    {
        if (!Engine.frameUpdaters.Contains(Update))
        {
            tweens.Clear();
            Engine.frameUpdaters.Add(Update);
        }
        tweens.Add(tween);
        return tween;
    }

    static void Update() { tweens.RemoveAll(t => !t.Tick()); }
}
