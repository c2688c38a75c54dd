// Stand-in for the NGUI asset-store plug-in: only the widgets, buttons, tweens and helpers the game's
// scripts call, written from those calls. Nothing is drawn; tweens run over frames on active objects.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buttons and sliders fire EventDelegate lists that call a method by name on a target; tweens are
/// components that Get reuses or adds on the object, lerp each frame, then apply their end value
/// and disable themselves.
/// </summary>
public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth, width = 100, height = 100;
    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIPanel : UIRect { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    /// <summary>Sizes the widget to its sprite; sprites have no pixels here, so the size stays.</summary>
    public void MakePixelPerfect() { }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1;
}

public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute() { Engine.Call(target, methodName, null); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current;

    /// <summary>
    /// Unlike NGUI, which clamps the value to 0..1 before comparing, this stub stores any value as
    /// given and fires onChange whenever it changes.
    /// </summary>
    public float value
    {
        get { return current; }
        set
        {
            if (current == value) return;
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>Plays the target's animation forward, or backward from its end.</summary>
public class UIPlayAnimation : MonoBehaviour
{
    public Animation target;
    public string clipName;

    public void Play(bool forward)
    {
        AnimationState state = target[clipName];
        state.speed = forward ? 1 : -1;
        state.time = forward ? 0 : state.length;
        target.Play(clipName);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration;
    float start;

    protected void Restart(float duration)
    {
        this.duration = duration;
        start = Time.time;
        enabled = true;
        if (duration <= 0) Finish();
    }

    void Update()
    {
        float t = Mathf.Clamp01((Time.time - start) / duration);
        Apply(t);
        if (t >= 1) Finish();
    }

    void Finish()
    {
        Apply(1);
        enabled = false;
    }

    protected abstract void Apply(float t);

    protected static T Get<T>(GameObject go) where T : UITweener, new()
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}

public class TweenAlpha : UITweener
{
    public float from, to;

    UIRect rect { get { return GetComponent<UIRect>(); } }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Get<TweenAlpha>(go);
        tween.from = tween.rect != null ? tween.rect.alpha : 1;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }

    protected override void Apply(float t)
    {
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, t);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Get<TweenScale>(go);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Restart(duration);
        return tween;
    }

    protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public static class NGUITools
{
    /// <summary>A new child object holding a widget of the given type and depth.</summary>
    public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget, new()
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = go.transform;
        child.transform.localPosition = Vector3.zero;
        T widget = child.AddComponent<T>();
        widget.depth = depth;
        return widget;
    }
}
