/*
 * Work step that disables the RotatingGravity singleton component when its step steps in.
 */
using UnityEngine;

public class DeactivateVacuumer : WorkStep
{
    public override void WorkStepIn()
    {
        RotatingGravity.Instance.enabled = false;
    }
}
