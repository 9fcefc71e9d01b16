/*
 * Base for boss weapons: subclasses implement Use, which takes a completion callback, and
 * Interrupt, using the Animator that Start caches.
 */
using UnityEngine;

namespace Boss
{
    public abstract class ABossWeapon : MonoBehaviour
    {
        protected Animator Animator;
        
        public bool OnGroundOnly;

        public abstract void Use(System.Action after);
		
		public abstract void Interrupt();
		
		protected void Start()
		{
			Animator = GetComponent<Animator>();
		}

        /// <summary>
        /// Returns the lowest y of the sprite's bounds, in the sprite's local space.
        /// </summary>
        public virtual float Height()
        {
            return GetComponent<SpriteRenderer>().sprite.bounds.min.y;
        }
    }
}
