/*
 * Spawns every enemy at ExactSpawnLocation's current position rather than at a computed point, so
 * that Transform must be assigned.
 */
using UnityEngine;

namespace Enemies.BigBecky {
	public class BigBeckySpawner : Spawn {
        public Transform ExactSpawnLocation;

        protected override Vector3 SpawnLocation() {
            return ExactSpawnLocation.position;
        }
	}
}
