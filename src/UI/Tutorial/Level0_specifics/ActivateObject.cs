/*
 * Tutorial work step that activates Target when its WorkStepIn hook runs.
 */
using UnityEngine;
using UI.Tutorial.game_specifics.Work;

namespace UI.Tutorial.Level0_specifics
{
    public class ActivateObject : WorkStep
    {
        public GameObject Target;

        public override void WorkStepIn()
        {
            Target.SetActive(true);
        }
    }
}
