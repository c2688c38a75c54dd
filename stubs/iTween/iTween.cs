// Stand-in for the iTween asset-store plug-in: MoveTo, MoveFrom, ScaleTo, ScaleFrom and Hash, written
// from the game's calls. Keys (any case): position, scale, time, delay, easetype, islocal, oncomplete,
// oncompletetarget, oncompleteparams. A *From tween jumps to the given value and tweens back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutQuad }

    bool scale, local, begun;
    Vector3 from, to;
    float time = 1, delay, start;
    /// <summary>
    /// With no easetype key a tween runs linear here, while iTween's own default is easeOutExpo.
    /// </summary>
    EaseType ease = EaseType.linear;
    string oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, false, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, true, true); }

    static void Launch(GameObject target, Hashtable args, bool scale, bool reverse)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.scale == scale) Destroy(old);
        iTween tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.local = args["islocal"] is bool l && l;
        Vector3 value = (Vector3)args[scale ? "scale" : "position"];
        if (args["time"] != null) tween.time = System.Convert.ToSingle(args["time"]);
        if (args["delay"] != null) tween.delay = System.Convert.ToSingle(args["delay"]);
        if (args["easetype"] != null) tween.ease = (EaseType)args["easetype"];
        tween.oncomplete = (string)args["oncomplete"];
        tween.oncompletetarget = (GameObject)args["oncompletetarget"] ?? target;
        tween.oncompleteparams = args["oncompleteparams"];
        tween.start = Time.time;
        if (reverse)
        {
            tween.to = tween.Value;
            tween.Value = value;
            tween.from = value;
            tween.begun = true;
        }
        else
        {
            tween.to = value;
        }
    }

    Vector3 Value
    {
        get { return scale ? transform.localScale : local ? transform.localPosition : transform.position; }
        set
        {
            if (scale) transform.localScale = value;
            else if (local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if (Time.time - start < delay) return;
        if (!begun) { from = Value; begun = true; }
        float t = time <= 0 ? 1 : Mathf.Clamp01((Time.time - start - delay) / time);
        Value = Vector3.LerpUnclamped(from, to, Ease(t));
        if (t < 1) return;
        Destroy(this);
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, oncompleteparams);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            default: return t;
        }
    }
}
