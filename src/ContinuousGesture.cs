/*
 * Turns a gesture's recognition state into a simpler continuous phase. Started stays Started,
 * InProgress becomes Updated, and both Failed and Ended become Ended, so callers cannot tell a
 * failure from a normal finish. Any other state gives None.
 */
using UnityEngine;

public abstract class ContinuousGesture : Gesture
{
        public ContinuousGesturePhase Phase
        {
            get
            {
                switch (State)
                {
                    case GestureRecognitionState.Started:
                        return ContinuousGesturePhase.Started;

                    case GestureRecognitionState.InProgress:
                        return ContinuousGesturePhase.Updated;

                    case GestureRecognitionState.Failed:
                    case GestureRecognitionState.Ended:
                        return ContinuousGesturePhase.Ended;

                    default:
                        return ContinuousGesturePhase.None;
                }
            }
        }
}
