/*
 * Swaps the sprite's material to flashingMaterial whenever the parent TakeHits raises OnTouched.
 * It restores originalMaterial after FlashDuration (0.5 / 15 ≈ 0.033 s). It subscribes in Awake
 * and unsubscribes in OnDestroy.
 */
using System.Collections;
using UnityEngine;

namespace Enemies {
    public class Flashing : MonoBehaviour {

        public Material flashingMaterial;
        public Material originalMaterial;

        private SpriteRenderer _sprite;

        private const float FlashDuration = 0.5f / 15;

        private TakeHits _flashTrigger;

        private void Awake() {
            _sprite = GetComponent<SpriteRenderer>();
            _flashTrigger = GetComponentInParent<TakeHits>();
            _flashTrigger.OnTouched += Flash;
        }

        private void Flash(float damage, bool wasKilled) {
            if (_sprite == null) {
                return;
            }
            // Unity will not start a coroutine on an inactive object, so hits received while
            // hidden cause no flash.
            if (!gameObject.activeInHierarchy) {
                return;
            }
            StartCoroutine(DoFlash());
        }

        private IEnumerator DoFlash() {
            _sprite.material = flashingMaterial;
            yield return new WaitForSeconds(FlashDuration);
            _sprite.material = originalMaterial;
        }

        private void OnDestroy() {
            if (_flashTrigger != null) {
                _flashTrigger.OnTouched -= Flash;
            }
        }
    }
}
