// Stand-in for EasyTouch's Gesture: the touch data passed to the swipe events.
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public Vector2 deltaPosition;
    public Vector2 swipeVector;
    public EasyTouch.SwipeType swipe;

    // The swipe's direction in degrees, counter-clockwise from the right.
    public float GetSwipeOrDragAngle()
    {
        return Mathf.Atan2(swipeVector.y, swipeVector.x) * Mathf.Rad2Deg;
    }
}
