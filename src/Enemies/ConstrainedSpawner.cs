/*
 * Picks a spawn point on the segment from LowerBound to UpperBound at a random fraction between
 * RndMin and RndMax. For example, 0.2 and 0.8 keep spawns in the middle 60% of the segment.
 */
using UnityEngine;

namespace Enemies {
    public class ConstrainedSpawner : Spawn {
        public float RndMin;
        public float RndMax;

        protected override Vector3 SpawnLocation() {
            Vector3 distBetweenBound = (UpperBound.transform.position - LowerBound.transform.position);
            return LowerBound.transform.position + distBetweenBound * (Random.value * (RndMax - RndMin) + RndMin);
        }
    }
}
