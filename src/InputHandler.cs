using UnityEngine;

/// <summary>
/// Turns the pointer into the snake's sideways offset: held on the left or right half of the screen
/// it moves toward that side, up to maxOffset road units; let go, it stays.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public bool isEnableTouch = true;
    public float sideSpeed = 6f;
    public float maxOffset = 2f;

    private float offset;

    public void reset()
    {
        offset = 0;
    }

    /// <summary>
    /// val is the offset before this frame and the return value this frame's move, so the two add
    /// up to the offset. Input is ignored while isEnableTouch is false.
    /// </summary>
    public float handleInput(out float val)
    {
        val = offset;
        if (isEnableTouch && Input.GetMouseButton(0))
        {
            float side = Input.mousePosition.x < Screen.width / 2f ? -1 : 1;
            offset = Mathf.Clamp(offset + side * sideSpeed * Time.deltaTime, -maxOffset, maxOffset);
        }
        return offset - val;
    }
}
