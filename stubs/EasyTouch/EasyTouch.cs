// Stand-in for Hedgehog Team's EasyTouch (global EasyTouch, Gesture): the gesture events the game
// subscribes to. There is no touch screen, so the host's touch input raises them through the Raise*
// methods below. Engine.Reset drops every subscriber.
using UnityEngine;

public class Gesture
{
    public Vector2 swipeVector;
    public float deltaPinch;
}

public static class EasyTouch
{
    public delegate void TouchHandler(Gesture gesture);

    public static event TouchHandler On_PinchIn;
    public static event TouchHandler On_PinchOut;
    public static event TouchHandler On_DoubleTap;
    public static event TouchHandler On_Swipe2Fingers;

    static EasyTouch() { Engine.Resetting += () => { On_PinchIn = null; On_PinchOut = null; On_DoubleTap = null; On_Swipe2Fingers = null; }; }

    /// <summary>Host input: two fingers moved together by `deltaPinch` pixels.</summary>
    public static void RaisePinchIn(float deltaPinch) => On_PinchIn?.Invoke(new Gesture { deltaPinch = deltaPinch });

    /// <summary>Host input: two fingers moved apart by `deltaPinch` pixels.</summary>
    public static void RaisePinchOut(float deltaPinch) => On_PinchOut?.Invoke(new Gesture { deltaPinch = deltaPinch });

    /// <summary>Host input: a double tap.</summary>
    public static void RaiseDoubleTap() => On_DoubleTap?.Invoke(new Gesture());

    /// <summary>Host input: a two-finger swipe along `swipeVector`.</summary>
    public static void RaiseSwipe2Fingers(Vector2 swipeVector) => On_Swipe2Fingers?.Invoke(new Gesture { swipeVector = swipeVector });
}
