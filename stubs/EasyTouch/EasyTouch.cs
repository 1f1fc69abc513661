// Stand-in for EasyTouch, the touch-gesture plug-in: its swipe events, raised by the host's
// "swipe" command (Swipe), with the Gesture, BaseFinger and direction types the scripts use.
using UnityEngine;

public class BaseFinger
{
    public Vector2 startPosition;
    public Vector2 position;
}

public class Gesture : BaseFinger
{
    public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch
{
    public enum SwipeDirection { None, Left, Right, Up, Down, Other }
    public enum GestureType { Tap, Drag, Swipe, None }

    public delegate void SwipeHandler(Gesture gesture);
    public static event SwipeHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeHandler On_SwipeEnd;

    /// <summary>A finger drags from one point of the screen to another in a few moves.</summary>
    public static void Swipe(Vector2 from, Vector2 to, int moves = 4)
    {
        var d = to - from;
        var direction = System.Math.Abs(d.x) >= System.Math.Abs(d.y)
            ? (d.x < 0 ? SwipeDirection.Left : SwipeDirection.Right)
            : (d.y < 0 ? SwipeDirection.Down : SwipeDirection.Up);
        On_SwipeStart?.Invoke(new Gesture { startPosition = from, position = from, swipe = direction });
        for (int i = 1; i <= moves; i++)
            On_Swipe?.Invoke(new Gesture { startPosition = from, position = from + d * ((float)i / moves), swipe = direction });
        On_SwipeEnd?.Invoke(new Gesture { startPosition = from, position = to, swipe = direction });
    }
}
