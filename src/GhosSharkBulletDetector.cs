/*
 * Makes the ghost shark dodge when a laser enters this trigger, then blocks more dodges for
 * DodgeLockTime seconds. A jam or freeze event stops the shark moving and removes this detector
 * 0.1 s later.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class GhosSharkBulletDetector : MonoBehaviour {
	public GhostShark GhostSharkBehaviour;
	public float DodgeLockTime;
	private bool _canDodge = true;

	private void Start() {
		Jammer.OnJammed += Jammed;
		SuperFreeze.OnFreeze += Jammed;
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (_canDodge && other.tag == "laser") {
			GhostSharkBehaviour.Move();
			SetDodgeLock();
		}
	}

	private void SetDodgeLock() {
		_canDodge = false;
		Invoke("RemoveDodgeLock", DodgeLockTime);
	}

	private void RemoveDodgeLock() {
		_canDodge = true;
	}

	private void Jammed() {
		GhostSharkBehaviour.CanMove = false;
		_canDodge = false;
		Destroy(this, 0.1f);
	}

	/// <summary>
	/// Unsubscribes from the static events so they stop calling into a destroyed component.
	/// </summary>
	private void OnDestroy() {
		Jammer.OnJammed -= Jammed;
		SuperFreeze.OnFreeze -= Jammed;
	}
}
