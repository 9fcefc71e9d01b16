/*
 * Spawner that alternates Narval spawn heights between 10% and 90% of the LowerBound–UpperBound
 * segment. Phases last a quarter of the wave. SpawnNarvals starts a fixed wave of 20 level-0
 * narvals. SpawnSeveral resets the counters before passing the message to the base spawn logic.
 */
using UnityEngine;
using Player.SpecialAbilities.SuperFreeze;

namespace Enemies.Narval {
    public class NarvalSpawner : Spawn {

        private int _quantity;
        private int _spawnPhase;
        private int _spawned;

        public void SpawnNarvals() {
            SpawnMessage m = new SpawnMessage();
            m.Quantity = 20;
            m.Start = 0;
            m.End = 5;
            m.EnemyLevel = 0;
            
            m.Pattern = null;
            SpawnSeveral(m);
        }

        public override void SpawnSeveral(SpawnMessage m) {
            _quantity = m.Quantity;
            _spawned = 0;
            _spawnPhase = 0;
            base.SpawnSeveral(m);
        }

        protected override GameObject SpawnOne(int index, Vector3? position) {
            int spawnPhaseLength = _quantity / 4;
            GameObject enemy = base.SpawnOne(index, position);
            _spawned++;
            // A wave of fewer than 4 gives phase length 0, so each spawn counts as its own phase.
            if (spawnPhaseLength == 0) {
                _spawnPhase = _spawned;
            } else {
                _spawnPhase = _spawned / spawnPhaseLength;
            }
            return enemy;
        }

        protected override Vector3 SpawnLocation() {
            Vector3 distBetweenBound = UpperBound.transform.position - LowerBound.transform.position;

            // Even phases spawn near the lower bound (10%) and odd phases near the upper bound
            // (90%). For example, phase 2 spawns low and phase 3 high.
            float proportionTop = _spawnPhase % 2 == 0 ? 0.1f : 0.9f;
            return LowerBound.transform.position + distBetweenBound * (proportionTop);
        }
    }
}
