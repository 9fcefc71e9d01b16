/*
 * Base for actions that TutorialStep runs on step-in and step-out; both default to doing nothing.
 */
using UnityEngine;

public abstract class WorkStep : MonoBehaviour
{
    public virtual void WorkStepIn()
    {
    }

    public virtual void WorkStepOut()
    {
    }
}
