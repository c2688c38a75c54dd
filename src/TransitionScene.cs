/*
 * Persistent fader that animates an NGUI panel tagged "Overlay" between clear and opaque, then
 * runs the caller's callback. TransitionIn fades to opaque and TransitionOut to clear. Update
 * eases the alpha each frame, snaps it at 0.95 or 0.05, and fires the callback; with no overlay,
 * the callback runs at once.
 */
using UnityEngine;

public class TransitionScene : MonoBehaviour
{
    private static TransitionScene _instance;
    public static TransitionScene instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet stored an instance.
            if (_instance == null)
                _instance = FindObjectOfType<TransitionScene>();
            return _instance;
        }
    }

    public delegate void CallBackAfterTransitDelegate();
    public event CallBackAfterTransitDelegate CallbackAfterTransit;
    private UIPanel panel;
    private bool transitionOut = false;
    private bool transitionIn = false;
    private float speed;

    void Awake()
    {
        // The object survives scene loads. FindPanel runs on every transition, so the panel is
        // looked up in whatever scene is current.
        DontDestroyOnLoad(transform.gameObject);
        _instance = this;
    }
    void Update()
    {
        if (transitionIn)
        {
            // Easing toward 1 by deltaTime * speed is an ease-out: with speed 5 at 60 fps, each
            // frame closes about 8% of the gap, so alpha passes 0.95 after about 35 frames.
            panel.alpha = Mathf.Lerp(panel.alpha, 1, Time.deltaTime * speed);
            if (panel.alpha >= 0.95f)
            {
                panel.alpha = 1;
                transitionIn = false;
                if (CallbackAfterTransit != null)
                {
                    // The event is cleared before firing so callbacks run once and are not carried
                    // into the next transition, while one a callback registers is kept.
                    CallBackAfterTransitDelegate done = CallbackAfterTransit;
                    CallbackAfterTransit = null;
                    done();
                }
            }
        }
        else if (transitionOut)
        {
            panel.alpha = Mathf.Lerp(panel.alpha, 0, Time.deltaTime * speed);
            if (panel.alpha <= 0.05f)
            {
                transitionOut = false;
                panel.alpha = 0;
                if (CallbackAfterTransit != null)
                {
                    CallBackAfterTransitDelegate done = CallbackAfterTransit;
                    CallbackAfterTransit = null;
                    done();
                }
            }
        }
    }
    public void TransitionIn(CallBackAfterTransitDelegate func, float speed)
    {
        if (FindPanel())
        {
            panel.alpha = 0;
            this.speed = speed;
            // Callbacks are added with +=, so any queued before the fade finishes all fire
            // together at its end.
            this.CallbackAfterTransit += func;
            transitionIn = true;
        }
        else
        {
            func();
        }
    }
    public void TransitionOut(CallBackAfterTransitDelegate func, float speed)
    {
        if (FindPanel())
        {
            panel.alpha = 1;
            this.speed = speed;
            CallbackAfterTransit += func;
            transitionOut = true;
        }
        else
        {
            func();
        }
    }
    bool FindPanel()
    {
        GameObject overlay = GameObject.FindWithTag("Overlay");
        if (overlay != null)
        {
            panel = overlay.GetComponent<UIPanel>();
            return true;
        }
        else
        {
            return false;
        }
    }
}
