// Stand-in for EasyTouch (the EasyTouch class): swipe events, raised only when a caller sends a swipe.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum SwipeType { None, Left, Right, Up, Down, Other }

    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;

    // A one-finger swipe from one screen point to another: start, one move, end.
    public static void SendSwipe(Vector2 from, Vector2 to)
    {
        Vector2 delta = new Vector2(to.x - from.x, to.y - from.y);
        SwipeType type = Mathf.Abs(delta.x) >= Mathf.Abs(delta.y)
            ? (delta.x < 0 ? SwipeType.Left : delta.x > 0 ? SwipeType.Right : SwipeType.None)
            : (delta.y < 0 ? SwipeType.Down : SwipeType.Up);
        if (On_SwipeStart != null)
            On_SwipeStart(new Gesture { position = from, deltaPosition = Vector2.zero, swipeVector = Vector2.zero, swipe = SwipeType.None });
        if (On_Swipe != null)
            On_Swipe(new Gesture { position = to, deltaPosition = delta, swipeVector = delta, swipe = type });
        if (On_SwipeEnd != null)
            On_SwipeEnd(new Gesture { position = to, deltaPosition = delta, swipeVector = delta, swipe = type });
    }
}
