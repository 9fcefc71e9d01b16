/*
 * Base for step conditions; TutorialStep skips its step when any Query returns false.
 */
using UnityEngine;

public abstract class SineQuaNon : MonoBehaviour {
    public abstract bool Query();
}
