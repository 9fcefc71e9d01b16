/*
 * Scrap that, when a Player-tagged collider touches it while the ship is connected, is handed to
 * the recycler and then destroyed.
 */
using Player;
using Player.Recycler;
using UnityEngine;
namespace Scraps
{
    public class AmmoGarbage : AGarbage
    {
        [Tooltip("Number of ammo given by recycling this scrap")]
        public int NbAmmo;
        [Tooltip("How many units in the recycler's batch are added when recycling this scrap")]
        public float NbMetalFragment;

        private new void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
            // Any other collider, or a disconnected ship, leaves the scrap in place.
            if (other.tag != "Player" || !SpaceShip.Instance.IsConnected)
                return;
            Recycler.Instance.Recycle(this);
            base.OnTriggerEnter2D(other);

            Destroy(this.gameObject);
        }
    }
}
