/*
 * Raises OnCriticalHit each time a collider tagged "laser" enters this trigger; any other tag is
 * ignored.
 */
using UnityEngine;

public class DestroyTrigger : MonoBehaviour {
	public delegate void CriticalHitEvent();
	public event CriticalHitEvent OnCriticalHit;

	public void OnTriggerEnter2D(Collider2D other) {
		if (!other.tag.Equals("laser"))
			return;
		if (OnCriticalHit != null)
			OnCriticalHit();
	}
}
