/*
 * Builds an enemy's debris and explosion as inactive copies at start, then on death shows them at
 * the enemy's position and adds smoke, an optional screen shake and a "Boom" message. Start keeps
 * picking random piece prefabs until their ammo counts reach NumberOfPieces, and stores the
 * explosion copy in PreInstanciatedExplosion, which subclasses may replace before death.
 * WallTouched takes the other path: it spawns a wall explosion at the screen's left edge, then
 * destroys the unused pieces, the explosion copy and the enemy itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ExplodingPiecesEnemy : Enemy {

	public GameObject Explosion;
	public GameObject WallExplosion;
	public AGarbage[] PiecePrefabs;
	public int NumberOfPieces;
	public bool ScaleAndRotateExplosion;

	/// <summary>
	/// Debris created inactive in Start; _doDie shows the ones still inactive, while WallTouched
	/// destroys them.
	/// </summary>
	protected LinkedList<GameObject> Pieces;

	/// <summary>
	/// Inactive explosion copy that _doDie activates; it is null-checked there because it can be
	/// swapped out before death.
	/// </summary>
	public GameObject PreInstanciatedExplosion { get; set; }

	protected virtual void Start() {
		base.Start();

		// Faster enemies are drawn on top, and their explosion sits 5 above them, e.g. factor 1.5
		// gives order 300 for sprites and 305 for the explosion.
		var sortingOrder = (int)(ScreenTravelTimeFactor * 200);
		foreach (var sprite in GetComponentsInChildren<SpriteRenderer>())
			sprite.sortingOrder = sortingOrder;
		var explosionSprite = Explosion.GetComponent<SpriteRenderer>();
		explosionSprite.sortingOrder = sortingOrder + 5;

		int counter = 0;
		Pieces = new LinkedList<GameObject>();
		// A piece without AmmoGarbage counts as the whole total and ends the loop after one piece;
		// ammo pieces are trimmed so the sum never passes NumberOfPieces, e.g. 10 wanted, 8
		// counted, NbAmmo 5 becomes 2. NumberOfPieces of 0 or less creates no pieces.
		while (counter < NumberOfPieces) {
			var piece = Instantiate(ChooseRandomPiece());
			piece.transform.Rotate(Vector3.forward, Random.value * 360f);
			piece.SetActive(false);

			var ammoGarbage = piece.GetComponent<AmmoGarbage>();
			if (ammoGarbage == null) {
				// if it isn't an ammo, it is alone
				counter = NumberOfPieces;
			} else {
				if (counter + ammoGarbage.NbAmmo > NumberOfPieces)
					ammoGarbage.NbAmmo = NumberOfPieces - counter;
				counter += ammoGarbage.NbAmmo;
			}
			Pieces.AddLast(piece);
		}

		// The random rotation and 0.8–1.2 scale are written onto Explosion itself before cloning,
		// so the copy inherits them.
		var explosionRotation = ScaleAndRotateExplosion ? GetRandomRotation() : Explosion.transform.rotation;
		var explosionScale = ScaleAndRotateExplosion ? GetRandomScale(0.8f, 1.2f) : Explosion.transform.localScale;
		Explosion.transform.rotation = explosionRotation;
		Explosion.transform.localScale = explosionScale;
		PreInstanciatedExplosion = Instantiate(Explosion);
		PreInstanciatedExplosion.SetActive(false);
	}

	protected override void _doDie() {
		base._doDie();

		var explosion = PreInstanciatedExplosion;
		if (explosion != null) {
			explosion.SetActive(true);
			// The local position is cleared first, then the world position is set to the enemy's
			// position.
			explosion.transform.localPosition = Vector2.zero;
			explosion.transform.position = transform.position;
		}

		if (Pieces != null) {
			foreach (var piece in Pieces) {
				// Pieces that are already active are left untouched, so they are not pulled back
				// to the enemy.
				if (piece != null && !piece.activeSelf) {
					piece.transform.position = transform.position;
					piece.SetActive(true);
				}
			}
		}

		// With 12 pieces the size index is 3, capped at the enum's last value.
		SmokeGenerator.ExplosionSize boomSize = (SmokeGenerator.ExplosionSize)Mathf.Min(Enum.GetValues(typeof(SmokeGenerator.ExplosionSize)).Length - 1, NumberOfPieces / 4);
		SmokeGenerator.Explode(transform.position, boomSize);

		// Only enemies with a HitPointsFactor of at least 6 shake the screen.
		if (HitPointsFactor >= 6f)
			ScreenShake.Instance.SetShake(0.5f, 1f);

		// DontRequireReceiver lets objects with no Boom handler die without an error.
		SendMessage("Boom", SendMessageOptions.DontRequireReceiver);
	}

	private GameObject ChooseRandomPiece() {
		// The integer Random.Range excludes its upper bound, so any index of PiecePrefabs can be
		// picked.
		return PiecePrefabs[Random.Range(0, PiecePrefabs.Length)].gameObject;
	}

	public virtual void WallTouched() {

		if (WallExplosion != null) {
			var wallExplosion = Instantiate(WallExplosion);
			var explosionPos = transform.position;
			// Only x moves, to the world position of the viewport's left edge; y and z stay at the
			// enemy's.
			explosionPos.x = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, transform.position.z)).x;
			wallExplosion.transform.position = explosionPos;
		}

		if (Pieces != null) {
			foreach (var piece in Pieces) {
				// Only pieces that were never released are destroyed.
				if (piece != null && !piece.activeSelf) {
					Destroy(piece);
				}
			}
		}
		Destroy(PreInstanciatedExplosion);
		Destroy(gameObject);
	}

	/// <summary>
	/// Gets a random angle in degrees from min to max.
	/// </summary>
	/// <returns>The random angle in degrees from min to max.</returns>
	public static Quaternion GetRandomRotation(float min = 0, float max = 360) {
		var angle = UnityEngine.Random.Range(min, max);
		// Rotates only about z, which is the rotation that matters for 2D sprites.
		return Quaternion.Euler(new Vector3(0, 0, angle));
	}

	/// <summary>
	/// Gets a random uniform scale from min to max.
	/// </summary>
	/// <returns>The random uniform scale from min to max.</returns>
	public static Vector3 GetRandomScale(float min, float max) {
		var scale = UnityEngine.Random.Range(min, max);
		return new Vector3(scale,scale,scale);
	}
}
