/*
 * Moves the shark vertically to a random height between the spawn bound markers whenever it is hit
 * or Move is called. Each call restarts the coroutine, so the shark only heads for the latest
 * target, and setting CanMove to false stops new moves.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class GhostShark : ExplodingPiecesEnemy {
	public float TeleportSpeed;

	public bool CanMove { get; set; }

	private Transform LowerBound;
	private Transform UpperBound;

	public void Start() {
		base.Start();
		CanMove = true;
		LowerBound = GameObject.Find("SpawnLowerBound").transform;
		UpperBound = GameObject.Find("SpawnUpperBound").transform;
	}

	protected override void _doTouched() {
		base._doTouched();
		Move();
	}

	public void Move() {
		if (!CanMove)
			return;

		StopCoroutine("MoveWhenTouched");
		StartCoroutine("MoveWhenTouched");
	}

	protected IEnumerator MoveWhenTouched() {
		if (LowerBound == null || UpperBound == null)
			yield break;

		float minY = LowerBound.position.y;
		float maxY = UpperBound.position.y;
		// The new height must differ by at least 20% of the range, e.g. bounds 0 and 10 need a
		// move of 2 or more.
		float minMove = 0.2f * (maxY - minY);
		float newY = transform.position.y;

		// Keeps drawing heights until one is far enough away; the first check always fails because
		// newY starts at the current height.
		while (Mathf.Abs(transform.position.y - newY) < minMove) {
			newY = Random.Range(minY, maxY);
		}
		
		// Exact equality ends the loop because MoveTowards returns the target itself once it is
		// within one step.
		while (transform.position.y != newY) {
			var targetPos = new Vector3(transform.position.x, newY, transform.position.z);
			var newPos = Vector3.MoveTowards(transform.position, targetPos, TeleportSpeed*Time.deltaTime);
			transform.position = newPos;
			yield return null;
		}
	}
}
