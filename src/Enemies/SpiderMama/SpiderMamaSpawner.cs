/*
 * Picks spawn points only in the middle half of the bound segment, since Random.value / 2 + 0.25
 * lies in [0.25, 0.75].
 */
namespace Enemies.SpiderMama
{
    using UnityEngine;

    public class SpiderMamaSpawner : Spawn
    {
        protected override Vector3 SpawnLocation() {
            var totalrange = (UpperBound.transform.position - LowerBound.transform.position);
            return LowerBound.transform.position + totalrange * (Random.value / 2 + .25f);
        }
    }
}
