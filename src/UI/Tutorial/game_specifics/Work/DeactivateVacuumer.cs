/*
 * Work step that disables the base's rotating gravity component.
 */
using UnityEngine;

namespace UI.Tutorial.game_specifics.Work
{
    public class DeactivateVacuumer : WorkStep
    {
        public override void WorkStepIn()
        {
            Base.RotatingGravity.Instance.enabled = false;
        }
    }
}
