/*
 * Narval enemy that subscribes to the Jammer's static jam and unjam events in Awake and
 * unsubscribes in OnDestroy. Each event changes its travel factor and recomputes its velocity.
 */
using UnityEngine;

namespace Enemies.Narval {
    public class Narval : ExplodingPiecesEnemy {
        private bool _jammed;

        protected override void Awake() {
            base.Awake();
            Player.SpecialAbilities.Jammer.Jammer.OnJammed += Jammed;
            Player.SpecialAbilities.Jammer.Jammer.OnUnjammed += Unjammed;
        }

        private void OnDestroy() {
            Player.SpecialAbilities.Jammer.Jammer.OnJammed -= Jammed;
            Player.SpecialAbilities.Jammer.Jammer.OnUnjammed -= Unjammed;
        }

        private void Unjammed() {
            // Jam halves the travel factor and unjam doubles it back, only for a narval the jam
            // slowed.
            if (!_jammed) {
                return;
            }
            _jammed = false;
            ScreenTravelTimeFactor *= 2f;
            RecomputeSpeed();
        }

        private void Jammed() {
            _jammed = true;
            // For example, factor 1.0 becomes 0.5, halving velocity because speed is proportional
            // to the factor; Unjammed brings it back to 1.0.
            ScreenTravelTimeFactor /= 2f;
            RecomputeSpeed();
        }
    }
}
