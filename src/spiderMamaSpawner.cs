/*
 * Spawns at random points in the middle half of the bound line, between 25% and 75%.
 */
using UnityEngine;

public class SpiderMamaSpawner : Spawn {
	protected override Vector3 SpawnLocation() {
		var deltaPos = UpperBound.transform.position - LowerBound.transform.position;
		return LowerBound.transform.position + deltaPos*(UnityEngine.Random.value/2 + 0.25f);
	}
}
