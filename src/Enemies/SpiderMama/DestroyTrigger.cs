/*
 * Raises OnCriticalHit whenever a collider tagged "laser" enters this trigger; SpiderMama
 * subscribes to it to die with a critical explosion.
 */
namespace Enemies.SpiderMama
{
    using UnityEngine;

    public class DestroyTrigger : MonoBehaviour
    {
        public delegate void CriticalHitEvent();

        public event CriticalHitEvent OnCriticalHit;

        public void OnTriggerEnter2D(Collider2D other) {
            if (!other.tag.Equals("laser")) {
                return;
            }

            if (OnCriticalHit != null) {
                OnCriticalHit();
            }
        }
    }
}
