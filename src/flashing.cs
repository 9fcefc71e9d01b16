/*
 * Swaps every child sprite to FlashingMaterial for one thirtieth of a second each time the sibling
 * TakeHits reports a touch. Afterwards all of them get back the first sprite's material.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TakeHits))]
public class Flashing : MonoBehaviour {
	private const float FlashDuration = 1f / 30;
	public Material FlashingMaterial;

	private Material _originalMaterial;
	private SpriteRenderer[] _sprites;
	private TakeHits _flashTrigger;

	private void Awake() {
		_sprites = GetComponentsInChildren<SpriteRenderer>();
		_flashTrigger = GetComponent<TakeHits>();
		// Only the first sprite's material is stored, so every sprite is restored to that one.
		_originalMaterial = _sprites[0].material;
		_flashTrigger.OnTouched += Flash;
	}

	private void Flash(float damage, bool wasKilled) {
		if (_sprites == null)
			return;
		// Coroutines can't start on an inactive object, so hits on an inactive object are ignored.
		if (!gameObject.activeInHierarchy)
			return;
		StartCoroutine(DoFlash());
	}

	private IEnumerator DoFlash() {
		foreach (var sprite in _sprites)
			sprite.material = FlashingMaterial;
		yield return new WaitForSeconds(FlashDuration);
		foreach (var sprite in _sprites)
			sprite.material = _originalMaterial;
	}

	private void OnDestroy() {
		// Detaches from TakeHits so it no longer calls Flash after this component is destroyed.
		if (_flashTrigger != null)
			_flashTrigger.OnTouched -= Flash;
	}
}
