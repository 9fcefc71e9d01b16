using UnityEngine;

// Spawn between lower and upper bound, with a min/max factor
public class ConstrainedSpawner : Spawn {

	public float RndMin;
	public float RndMax;

	protected override Vector3 SpawnLocation()
	{
		Vector3 height = UpperBound.transform.position - LowerBound.transform.position;
		// The spawn point lies between the lower and upper bounds; for example, RndMin 0.2 and
		// RndMax 0.8 keep it in the middle 60%.
		return LowerBound.transform.position + (height * (Random.value * (RndMax - RndMin) + RndMin)); 
	}
}
