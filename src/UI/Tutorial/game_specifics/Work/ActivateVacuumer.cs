/*
 * Work step that enables the base's rotating gravity component.
 */
using UnityEngine;

namespace UI.Tutorial.game_specifics.Work
{
    public class ActivateVacuumer : WorkStep
    {
        public override void WorkStepIn()
        {
            Base.RotatingGravity.Instance.enabled = true;
        }
    }
}
