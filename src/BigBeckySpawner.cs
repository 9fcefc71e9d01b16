using UnityEngine;

// spawn a fixed, exact number of Big Becky pieces and Jammer at a fixed location
public class BigBeckySpawner : Spawn {

	public Transform ExactSpawnLocation;

	protected override Vector3 SpawnLocation()
	{
		// The position comes from the exact spawn location, with no random part.
		return ExactSpawnLocation.position;
	}
}
