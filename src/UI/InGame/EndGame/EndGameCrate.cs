/*
 * Counts live end-game crates in a static counter shared by every crate. Start increments the
 * count and calls NoVaccumForSeconds with 0.2. OnDestroy decrements it and raises
 * OnAllCratesDestroyed when the count reaches zero.
 */
using Scraps;
using UnityEngine;

namespace UI.InGame.EndGame
{
    public class EndGameCrate : MetalGarbage
    {
        public delegate void OnAllCratesDestroyedHandler();
        public static event OnAllCratesDestroyedHandler OnAllCratesDestroyed;
        public static int NbInstances { get; private set; }

        protected void Start()
        {
            base.Start();
            ++NbInstances;
            NoVaccumForSeconds (0.2f);
        }

        protected void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
        }

        protected void OnDestroy()
        {
            --NbInstances;
            // The null check covers the case where nobody has subscribed to the static event.
            if (NbInstances == 0 && OnAllCratesDestroyed != null)
            {
                OnAllCratesDestroyed();
            }
        }

    }
}
