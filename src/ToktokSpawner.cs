/*
 * Places spawns along the bound line at random fractions that differ from the previous fraction by
 * at least MinSpacePct; the first fraction is compared against 0.
 */
using System;
using UnityEngine;

public class ToktokSpawner : Spawn {
	public float MinSpacePct;
	private float _previousValue;

	protected override Vector3 SpawnLocation() {
		float rndValue;
		do {
			rndValue = UnityEngine.Random.value;
		} while (Math.Abs(rndValue - _previousValue) < MinSpacePct);
		_previousValue = rndValue;

		var deltaPos = UpperBound.transform.position - LowerBound.transform.position;
		return LowerBound.transform.position + deltaPos*rndValue;
	}
}
