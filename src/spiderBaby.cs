/*
 * Spider that holds its velocity at start and moves outward from CenterPosition to a random
 * 60–100% of Radius along its current direction. Then it resumes the saved velocity.
 */
using System.Collections;
using UnityEngine;

public class SpiderBaby : ExplodingPiecesEnemy {
	public float DeploySpeed;

	public Vector3 CenterPosition { get; set;}
	public float Radius { get; set; }
	private Vector2 _savedSpeed;

	public void Start() {
		base.Start();
		_savedSpeed = rigidbody2D.velocity;
		rigidbody2D.velocity = Vector2.zero;
		StartCoroutine("Expend");
	}

	private IEnumerator Expend() {
		// If the spider starts exactly at CenterPosition, the direction is zero and the target is
		// the center itself.
		Vector3 directionUnit = (transform.position - CenterPosition).normalized;
		var ratio = UnityEngine.Random.Range(0.6f, 1f);
		var targetPosition = CenterPosition + directionUnit * ratio * Radius;

		// MoveTowards lands exactly on the target, so this equality eventually holds.
		while (transform.position != targetPosition) {
			var newPosition = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * DeploySpeed);
			transform.position = newPosition;
			yield return null;
		}

		rigidbody2D.velocity = _savedSpeed;
	}
}
