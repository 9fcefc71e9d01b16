/*
 * Scrap carrying big-gun ammo; contact with a Player-tagged collider while the ship is connected
 * sends it to the recycler and destroys it.
 */
using Player;
using Player.Recycler;
using UnityEngine;
namespace Scraps
{
    public class BigGunGarbage : AGarbage
    {
        public int NbBigGunAmmo;

        private new void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
            if (other.tag != "Player" || !SpaceShip.Instance.IsConnected)
                return;
            Recycler.Instance.Recycle(this);
            base.OnTriggerEnter2D(other);

            Destroy(this.gameObject);
        }
    }
}
