/*
 * Per-finger touch state: action start time, previous position, tap count, phase and gesture.
 */
using UnityEngine;

public class Finger : BaseFinger {
    public float startTimeAction;

    public Vector2 oldPosition;
    public int tapCount;
    public TouchPhase phase;

    public EasyTouch.GestureType gesture;

    public EasyTouch.SwipeDirection oldSwipeType;
}
