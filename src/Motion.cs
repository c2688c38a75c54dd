/*
 * Builds a trail of NGUI sprite copies of this object. While the object is away from its starting
 * local position, the copies fade in one step at a time; when it returns, they all fade out. Awake
 * copies either a UI2DSprite or a UISprite depending on is2DSprite, so that flag and delta must be
 * set before Awake runs.
 */
using UnityEngine;

public class Motion : MonoBehaviour
{
    public bool is2DSprite = false;    //true if this object has a UI2DSprite

    UI2DSprite sprite2D;
    UISprite sprite;

    Vector3 orgPos;

    GameObject[] tails;
    /// <summary>
    /// This is the number of seconds between trail steps, not a rate: 0.2 allows at most five steps
    /// per second.
    /// </summary>
    float updateFrameRate = 0.2f;
    float lastChange;

    public bool isActive = false;
    public float delta;

    Vector3 prePos;
    int index = 0;
    int max = 4;

    void Awake()
    {
        tails = new GameObject[max];

        if (is2DSprite)
            sprite2D = GetComponent<UI2DSprite>();
        else
            sprite = GetComponent<UISprite>();

        for (int i = 0; i < tails.Length; i++)
        {
            if (is2DSprite)
            {
                UI2DSprite widget = NGUITools.AddWidget<UI2DSprite>(gameObject, int.MaxValue);
                tails[i] = widget.gameObject;

                tails[i].transform.parent = this.transform;
                // Each copy sits delta units further left per index, measured when Awake runs;
                // changing delta later does not move existing copies.
                tails[i].transform.localPosition = new Vector3(-delta * i, 0, 0);
                tails[i].transform.localEulerAngles = Vector3.zero;
                tails[i].transform.localScale = Vector3.one;
                tails[i].name = this.gameObject.name + "_tail" + i;

                // Copy the widget's values
                widget.sprite2D = sprite2D.sprite2D;
                widget.width = sprite2D.width;
                widget.height = sprite2D.height;
                widget.alpha = 0;
                widget.depth = 2;
            }
            else {
                UISprite widget = NGUITools.AddWidget<UISprite>(gameObject, int.MaxValue);
                tails[i] = widget.gameObject;

                tails[i].transform.parent = this.transform;
                tails[i].transform.localPosition = new Vector3(-delta * i, 0, 0);
                tails[i].transform.localEulerAngles = Vector3.zero;
                tails[i].transform.localScale = Vector3.one;
                tails[i].name = this.gameObject.name + "_tail" + i;

                // Copy the widget's values
                widget.atlas = sprite.atlas;
                widget.spriteName = sprite.spriteName;
                // Unlike the 2D branch, which copies width and height, this sizes the copy from
                // its own sprite.
                widget.MakePixelPerfect();

                widget.alpha = 0;
                widget.depth = 2;
            }
        }

        isActive = false;
        prePos = transform.localPosition;
        orgPos = transform.localPosition;
    }
    void Update()
    {
        // Movement is measured against the position saved in Awake, so any lasting offset from it
        // keeps the trail active.
        if (transform.localPosition != orgPos)
        {
            this.isActive = true;

            if (Time.time - lastChange > updateFrameRate)
            {
                drawTails(transform.localPosition);
                lastChange = Time.time;
            }
        }
        else
        {
            // The isActive check starts the fade-out tweens once on return, not on every frame
            // spent at rest.
            if (this.isActive)
                undrawTails();
        }
    }

    void drawTails(Vector3 curPos)
    {
        // The target alpha falls with the index: copy 0 fades to 0.4, 1 to 0.3, 2 to 0.2, 3 to
        // 0.1, then the index wraps to 0.
        TweenAlpha.Begin(tails[index], 0.2f, 0.1f * (max - index));

        index++;
        if (index > max - 1)
            index = 0;

        curPos = prePos;
    }

    public void undrawTails()
    {
        this.isActive = false;
        disableTails();
    }

    void disableTails()
    {
        for (int i = 0; i < tails.Length; i++)
        {
            TweenAlpha.Begin(tails[i], 0.2f, 0);
        }
    }

}
