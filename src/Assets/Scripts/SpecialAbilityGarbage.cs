/*
 * Scrap carrying special-ability ammo; touching a Player-tagged collider while the ship is
 * connected passes it to the recycler, then removes the object.
 */
using Player;
using Player.Recycler;
using UnityEngine;
namespace Scraps
{
    public class SpecialAbilityGarbage : AGarbage
    {
        public int NbSpecialAbilityAmmo;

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
