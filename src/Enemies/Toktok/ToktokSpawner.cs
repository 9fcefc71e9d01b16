/*
 * Rerolls the random spawn fraction until it lies at least MinSpacePct of the segment away from
 * the previous one, so consecutive enemies don't bunch together.
 */
namespace Enemies.Toktok
{
    using UnityEngine;

    public class ToktokSpawner : Spawn
    {
        public float MinSpacePct;
        private float _previousValue;

        protected override Vector3 SpawnLocation() {
            float spawnPct;
            do {
                spawnPct = Random.value;
            } while (Mathf.Abs(spawnPct - _previousValue) < MinSpacePct);

            _previousValue = spawnPct;

            var totalrange = (UpperBound.transform.position - LowerBound.transform.position);
            return LowerBound.transform.position + totalrange * spawnPct;
        }
    }
}
