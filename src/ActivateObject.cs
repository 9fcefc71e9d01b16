/*
 * Work step that activates the Target object when its step steps in.
 */
using UnityEngine;

public class ActivateObject : WorkStep {
    public GameObject Target;

    public override void WorkStepIn()
    {
        Target.SetActive(true);
    }
}
