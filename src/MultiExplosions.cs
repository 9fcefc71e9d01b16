/*
 * Scatters explosion prefabs at random points inside ExplosionBox over ExplosionsDuration seconds,
 * then destroys itself. Start places one at once, one after 0.05 s, NumberOfExplosions minus two
 * at random times within the duration, and one at the end.
 */
using System;
using UnityEngine;

public class MultiExplosions : MonoBehaviour {
	public GameObject[] Explosions;
	public Collider2D ExplosionBox;
	public float ExplosionsDuration;
	public int NumberOfExplosions;
	public bool EnableRotation;
	public bool PivotForWallExplosions;

	void Start () {
		Destroy(gameObject, ExplosionsDuration);
		Instantiate(Explosions[0], GetRandomLocation(), GetRandomRotation());
		Invoke("CreateExplosion", 0.05f);
		for (int i = 1; i < NumberOfExplosions - 1; ++i) {
			Invoke("CreateExplosion", UnityEngine.Random.value * ExplosionsDuration);
		}

		Invoke("CreateExplosion", ExplosionsDuration);
	}

	private void CreateExplosion() {
		// Delayed calls stop doing anything once the box is gone.
		if (ExplosionBox == null)
			return;

		int explosionRank = UnityEngine.Random.Range(0, Explosions.Length);
		Instantiate(Explosions[explosionRank], GetRandomLocation(), GetRandomRotation());
	}

	private Vector3 GetRandomLocation() {
		// The box edges come from center ± extents, e.g. center (0,0) and extents (2,1) give x in
		// -2..2 and y in -1..1; z is taken from this object.
		var left = ExplosionBox.bounds.center.x - ExplosionBox.bounds.extents.x;
		var right = ExplosionBox.bounds.center.x + ExplosionBox.bounds.extents.x;
		var top = ExplosionBox.bounds.center.y + ExplosionBox.bounds.extents.y;
		var bot = ExplosionBox.bounds.center.y - ExplosionBox.bounds.extents.y;

		return new Vector3(UnityEngine.Random.Range(left, right), UnityEngine.Random.Range(bot, top), transform.position.z);
	}

	private Quaternion GetRandomRotation() {
		// Explosions keep their default orientation when rotation is disabled.
		if (!EnableRotation)
			return Quaternion.identity;

		var angle = UnityEngine.Random.Range(0f, 360f);
		return Quaternion.Euler(new Vector3(0f, 0f, angle));
	}
}
