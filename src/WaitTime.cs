/*
 * Sends StepInVerified TimeToWait seconds after start and StepOutVerified TimeToWait seconds after
 * step-in, each only if its flag is set.
 */
using UnityEngine;

public class WaitTime : WorkStep
{
    public float  TimeToWait;
    public bool SendStepInVerified;
    public bool SendStepOutVerified;

    void Start()
    {
        // The step-in timer counts from this component's Start, not from the step's start.
        if(SendStepInVerified)
            Invoke("SendStepIn", TimeToWait);
    }

    public override void WorkStepIn()
    {
        if(SendStepOutVerified)
            Invoke("SendStepOut", TimeToWait);
    }

    void SendStepIn()
    {
        SendMessage("StepInVerified", SendMessageOptions.DontRequireReceiver);
    }

    void SendStepOut()
    {
        SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
    }
}
