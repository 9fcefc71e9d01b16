/*
 * Trigger zone that makes a GhostShark dodge. A collider tagged "laser" entering it calls Move,
 * then dodging is locked for DodgeLockTime seconds. A Jammer or SuperFreeze event stops the shark
 * from moving and removes this component 0.1 s later. OnDestroy then unsubscribes from both static
 * events.
 */
using UnityEngine;

namespace Enemies.GhostShark {
    [RequireComponent(typeof(BoxCollider2D))]
    public class GhosSharkBulletDetector : MonoBehaviour {
        public GhostShark GhostSharkBehaviour;
        public float DodgeLockTime;

        private bool _canDodge = true;

        private void Start() {
            Player.SpecialAbilities.Jammer.Jammer.OnJammed += Jammed;
            Player.SpecialAbilities.SuperFreeze.SuperFreeze.OnFreeze += Frozen;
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

        private void Frozen(Enemy[] frozenEnemies) {
            Jammed();
        }

        private void Jammed() {
            GhostSharkBehaviour.CanMove = false;
            _canDodge = false;
            // Destroys only this detector component, not the shark's GameObject.
            Destroy(this, 0.1f);
        }

        private void OnDestroy() {
            Player.SpecialAbilities.Jammer.Jammer.OnJammed -= Jammed;
            Player.SpecialAbilities.SuperFreeze.SuperFreeze.OnFreeze -= Frozen;
        }
    }
}
