/*
 * Scrap holding a metal amount; when a Player-tagged collider touches it and the ship is
 * connected, the recycler receives it before the object is destroyed.
 */
using Player;
using Player.Recycler;
using UnityEngine;
namespace Scraps
{
    public class MetalGarbage : AGarbage
    {
        public int NbMetal;

        protected new void OnTriggerEnter2D(Collider2D other)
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
