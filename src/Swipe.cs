/*
 * Turns mouse drags and the first touch into one-frame left or right swipe flags. Update clears
 * both flags and tracks a drag from press to release. Once the drag passes 50 pixels it sets a
 * flag if the drag is mostly horizontal, then resets, so a gesture fires at most once until the
 * next press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Swipe : MonoBehaviour
{
    private bool swipeLeft;
    private bool swipeRight;

    private bool isDraging = false;
    private Vector2 startTouch, swipeDelta;

    public Vector2 SwipeDelta { get { return swipeDelta; } }
    public bool SwipeLeft { get { return swipeLeft; } }
    public bool SwipeRight { get { return swipeRight; } }

    void Update()
    {
        // Flags last one frame, so readers such as BallShop must poll them in their own Update.
        swipeLeft = swipeRight = false;

        if (Input.GetMouseButtonDown(0))
        {
            isDraging = true;
            startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Reset();
            isDraging = false;
        }

        // Touch input is read after the mouse, so when both start or end on the same frame the
        // touch takes effect last.
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                isDraging = true;
                startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                Reset();
                isDraging = false;
            }
        }

        //Calculate
        swipeDelta = Vector2.zero;
        if (isDraging)
        {
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }
        }
        //Did we cross dead zone
        if (swipeDelta.magnitude > 50f)
        {
            float x = swipeDelta.x;
            float y = swipeDelta.y;
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                //left or right
                if (x < 0)
                {
                    swipeLeft = true;
                }
                else
                {
                    swipeRight = true;
                }
            }

            // Runs for vertical drags too, ending the drag without a flag; a diagonal with equal x
            // and y also sets none.
            Reset();
        }
    }

    private void Reset()
    {
        startTouch = swipeDelta = Vector2.zero;
        isDraging = false;
    }

}
