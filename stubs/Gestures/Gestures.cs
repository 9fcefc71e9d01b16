// Stand-in for the touch-gestures library's gesture events, written from the game's calls. The
// library's recognizers send these to their object as messages (OnTap and the like); here the
// host sends them. Not the library's code.
using UnityEngine;

public enum GestureRecognitionState
{
    Ready,
    Started,
    InProgress,
    Failed,
    Ended
}

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}

public abstract class Gesture
{
    public GestureRecognitionState State { get; set; }
    public Vector2 Position { get; set; }
}

public class TapGesture : Gesture
{
}
