/*
 * Work step that enables the RotatingGravity singleton component when its step steps in.
 */
using UnityEngine;

public class ActivateVacuumer : WorkStep
{
    public override void WorkStepIn()
    {
        RotatingGravity.Instance.enabled = true;
    }
}
