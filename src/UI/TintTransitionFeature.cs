/*
 * Condition holds when the game mode's target group equals IfTargetIs. The action switches the
 * sibling Selectable to colour-tint transitions and does nothing if there is no Selectable.
 */
using Common;
using UnityEngine.UI;

namespace UI {
    public class TintTransitionFeature : SpecificFeature {
        public Init.GameMode.TargetGroups IfTargetIs;

        protected override bool CheckCondition() {
            return Init.GameMode.Target == IfTargetIs;
        }

        protected override void SpecificAction() {
            Selectable sel = GetComponent<Selectable>();
            if (sel != null)
                sel.transition = Selectable.Transition.ColorTint;
        }
    }
}
