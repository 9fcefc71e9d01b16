using UnityEngine;

namespace Enemies.Narval {
    public class Narval : ExplodingPiecesEnemy {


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
            // Jam halves the travel factor and unjam doubles it back, so they must come in pairs
            // to restore the speed.
            ScreenTravelTimeFactor *= 2f;
            RecomputeSpeed();
        }

        private void Jammed() {
            ScreenTravelTimeFactor /= 2f;
            RecomputeSpeed();
        }
    }
}
